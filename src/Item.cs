using UnityEngine;

/// <summary>
/// One entry of the game catalogue (hero, hexagon, obstacle, theme, ads...). Each new item registers
/// itself in GameManagerSingleton.Instance.AllGameItems and takes the next LocalObjectID, which is
/// also its save key.
/// </summary>
public class Item
{
    public int ItemID;
    public Enums.ItemTypeEnum ItemType;
    public Sprite ItemIcon;
    public string ItemName;
    public string ItemShortInfo;
    public int ItemCoinsPrice;
    public int ITemCrystallsPrice;
    public bool IsBuyed;
    /// <summary>The prefab loaded from the Resources path; null when the path is empty.</summary>
    public GameObject ItemObj;
    public bool IsSmart;
    public int Count;

    /// <summary>
    /// A count saved by Shop under ItemID + " epicCount" wins over the count argument.
    /// </summary>
    public Item(int id, Enums.ItemTypeEnum type, Sprite icon, string name, string shortInfo, int coinsPrice,
        int crystallsPrice, bool isBuyed, string prefabPath, bool isSmart, int count)
    {
        ItemID = id;
        ItemType = type;
        ItemIcon = icon;
        ItemName = name;
        ItemShortInfo = shortInfo;
        ItemCoinsPrice = coinsPrice;
        ITemCrystallsPrice = crystallsPrice;
        IsBuyed = isBuyed;
        ItemObj = string.IsNullOrEmpty(prefabPath) ? null : Resources.Load(prefabPath) as GameObject;
        IsSmart = isSmart;
        Count = SaveDataManager.LoadIntData(ItemID.ToString() + " epicCount", count);

        GameManagerSingleton.Instance.AllGameItems.Add(this);
        GameManagerSingleton.Instance.LocalObjectID++;
    }
}
