/// <summary>
/// One level; LevelName is also the scene name. Registers itself in
/// GameManagerSingleton.Instance.AllGameLevels; its id is the save key of the unlock.
/// </summary>
public class Level
{
    public int Id;
    public string LevelName;
    public Enums.LevelTypeEnum LevelType;
    public Enums.HexagonTypeEnum HexagonType;
    public Enums.ObstacleTypeEnum ObstacleType;
    /// <summary>Seconds within which a win earns three, two and one star.</summary>
    public int[] starTimes;
    /// <summary>How many hexes start blocked.</summary>
    public int obstaclesCount;
    public bool Locked;
    public bool IsLastLevel;

    /// <summary>
    /// The level's best score, kept in save data under Id + "_score" (the key LevelManager reads
    /// for the stars). 0 means not cleared.
    /// </summary>
    public int BestScore
    {
        get { return SaveDataManager.LoadIntData(Id + "_score", 0); }
        set { SaveDataManager.SaveIntData(Id + "_score", value); }
    }

    public Level(int id, string name, Enums.LevelTypeEnum levelType, Enums.HexagonTypeEnum hexagonType,
        Enums.ObstacleTypeEnum obstacleType, int[] starTimes, int obstaclesCount, bool locked, bool isLastLevel)
    {
        Id = id;
        LevelName = name;
        LevelType = levelType;
        HexagonType = hexagonType;
        ObstacleType = obstacleType;
        this.starTimes = starTimes;
        this.obstaclesCount = obstaclesCount;
        Locked = locked;
        IsLastLevel = isLastLevel;

        GameManagerSingleton.Instance.AllGameLevels.Add(this);
        GameManagerSingleton.Instance.LocalObjectID++;
    }
}
