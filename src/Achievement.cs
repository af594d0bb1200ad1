using UnityEngine;

/// <summary>
/// One achievement. NeedToComplete is the key GameManager.Update checks; the id is the save key of
/// the completed flag. Registers itself in GameManagerSingleton.Instance.AllAchievements.
/// </summary>
public class Achievement
{
    public int Id;
    public string Name;
    public string ShortAchievementData;
    public string NeedToComplete;
    public Sprite AchievemntIcon;
    public bool IsComplete;

    public Achievement(int id, string name, string shortData, string needToComplete, Sprite icon, bool isComplete)
    {
        Id = id;
        Name = name;
        ShortAchievementData = shortData;
        NeedToComplete = needToComplete;
        AchievemntIcon = icon;
        IsComplete = isComplete;

        GameManagerSingleton.Instance.AllAchievements.Add(this);
        GameManagerSingleton.Instance.LocalObjectID++;
    }
}
