/// <summary>
/// Plain calendar date of three public integer fields; nothing checks their ranges.
/// </summary>
public struct Date
{
    #region Variables

    //Public

    public int Day;
    public int Month;
    public int Year;

    #endregion
}
