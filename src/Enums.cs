/// <summary>
/// Nests the enumerations used elsewhere; each one sets NONE to zero, which is also the default
/// value of any unassigned field of that enum type.
/// </summary>
public static class Enums
{
    /// <summary>
    /// Byte-backed like most enums here, so every member value must fit in 0 to 255.
    /// </summary>
    public enum BonusType : byte
    {
        NONE = 0,
        COIN = 1,
        DOUBLEOBSTACLE = 2,
        NEXTFREEBONUSOBSTACLE = 3,
        GEM = 4
    }
    
    public enum FortunaItemEnum : byte
    {
        NONE = 0,
        COINS = 1,
        WHAT = 2,
        EPICOBSTACLE = 3,
        /// <summary>
        /// COINSTWO and WHATTWO have their own values, 4 and 5, so stored numbers stay distinct
        /// from COINS and WHAT.
        /// </summary>
        COINSTWO = 4,
        WHATTWO = 5,
        GEMS = 6
    }

    public enum HeroTypeEnum : byte
    {
        NONE = 0,
        HUMAN = 1,
        DOG = 2,
        CAT = 3,
        ZOMBIE = 4,
        GHOST = 5,
        HORSE = 6,
        OTHER = 7
    }

    public enum HexagonTypeEnum : byte
    {
        NONE = 0,
        PLANT = 1,
        FIVEANGLES = 2,
        PLATFORM = 3,
        PIT = 4,
        OTHER = 5
    }

    public enum ItemTypeEnum : byte
    {
        NONE = 0,
        LEVEL = 1,
        THEMATIC = 2,
        OBSTACLE = 3,
        EPICOBSTACLE = 4,
        HERO = 5,
        HEXAGON = 6,
        ADS = 7
    }

    public enum LevelTypeEnum : byte
    {
        NONE = 0,
        CITY = 1,
        SPACE = 2,
        FARM = 3,
        WATER = 4,
        OTHER = 5
    }

    /// <summary>
    /// Unlike the others, this one keeps the default int underlying type.
    /// </summary>
    public enum LocalizationEnum
    {
        NONE = 0,
        RU = 1,
        EN_US = 2,
        EN_GB = 3,
        DE = 4,
        FR = 5,
        UK = 6
    }

    public enum ObstacleTypeEnum : byte
    {
        NONE = 0,
        ROCK = 1,
        PLANT = 2,
        TREE = 3,
        ZOMBIE = 4,
        TRASH = 5,
        OTHER = 6
    }
}
