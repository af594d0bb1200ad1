/// <summary>
/// A prize lying on a hex; blocking that hex hands it to GameManager.GetOneBonus.
/// </summary>
public class Bonus
{
    public Enums.BonusType bonusType;

    public Bonus(Enums.BonusType type)
    {
        bonusType = type;
    }
}
