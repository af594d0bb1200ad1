using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A theme: a group of levels unlocked together. Registers itself in
/// GameManagerSingleton.Instance.AllGameThematics; its id is the save key of the unlock.
/// </summary>
public class Thematic
{
    public int ThematicID;
    /// <summary>Percent of the theme's levels cleared; LevelManager recomputes it.</summary>
    public int ThematicProgress;
    public bool ThematicLocked;
    public string ThematicName;
    public List<Level> LevelList;
    public Enums.LevelTypeEnum ThematicType;
    public Sprite ThematicLogo;

    public Thematic(int id, int progress, bool locked, string name, List<Level> levelList, Enums.LevelTypeEnum levelType, Sprite logo)
    {
        ThematicID = id;
        ThematicProgress = progress;
        ThematicLocked = locked;
        ThematicName = name;
        LevelList = levelList;
        ThematicType = levelType;
        ThematicLogo = logo;

        GameManagerSingleton.Instance.AllGameThematics.Add(this);
        GameManagerSingleton.Instance.LocalObjectID++;
    }
}
