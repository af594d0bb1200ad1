// The "Prefabs/..." objects that the scripts load through Resources: the achievement camera and its
// row, the hexagons, the obstacles and the heroes.
using UnityEngine;
using UnityEngine.UI;

public static class ResourcePrefabs
{
    public static readonly string[] Heroes =
    {
        "Knight", "Dragon", "Ghost", "Orc", "Wolf", "Demon Green", "Demon Orange", "Orc Brown",
        "Orc Green", "Goblin", "Ogre", "Troll", "Zombie Baby"
    };

    /// <summary>Run inside EngineHost.Build: makes every prefab and registers it under its path.</summary>
    public static void Register()
    {
        EngineHost.RegisterPrefab("Prefabs/CameraAchievement", CameraAchievement());

        GameObject row = Ui.Go("Achievement");
        Ui.Txt("AchievementName", row, "");
        Ui.Txt("AchievementDescription", row, "");
        Ui.Img("Logo", row, null);
        EngineHost.RegisterPrefab("Prefabs/Achievement", row);

        EngineHost.RegisterPrefab("Prefabs/HEXAGON/BaseHexagon", Ui.Go("BaseHexagon"));
        EngineHost.RegisterPrefab("Prefabs/HEXAGON/3DHexagon", Ui.Go("3DHexagon"));
        foreach (string obstacle in new[] { "BaseObstacle", "InteractZombie", "InteractZombieGirl" })
        {
            EngineHost.RegisterPrefab("Prefabs/OBSTACLE/" + obstacle, Ui.Go(obstacle));
        }

        foreach (string hero in Heroes)
        {
            GameObject go = Ui.Go(hero);
            go.tag = "Player";
            go.AddComponent<Animator>();
            go.AddComponent<SimplePathFindingAI>();
            EngineHost.RegisterPrefab("Prefabs/HERO/" + hero, go);
        }
    }

    /// <summary>The pop-ups and the achievement list, with the paths GameManager.Init finds.</summary>
    static GameObject CameraAchievement()
    {
        GameObject root = Ui.Go("CameraAchievement");
        root.AddComponent<Camera>();
        GameObject canvas = Ui.Go("Canvas", root);
        foreach (string popup in new[] { "AchievementPopup", "BonusPopup" })
        {
            GameObject go = Ui.Go(popup, canvas);
            go.AddComponent<Animator>();
            Ui.Txt("ShortData", go, "");
        }
        GameObject panel = Ui.Go("AchievementPanel", canvas, false);
        Ui.Txt("Title", panel, "Achievements");
        Ui.Btn("CloseBtn", panel, "Close");
        Ui.Go("Scroll", Ui.Go("AchievemntsScroll", panel));
        return root;
    }
}
