using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a returning player one prize a day. Disabled in the scene; LoginManager enables it, and it
/// disables itself again once it has checked (and maybe given) today's prize. Sits on the same
/// object as Shop, whose save routine it uses for epic obstacles.
/// </summary>
public class DailyBonus : MonoBehaviour
{
    const int CoinsBonus = 25;
    const int CoinsTwoBonus = 50;
    const int GemsBonus = 1;

    void OnEnable()
    {
        // The date of the last prize is kept as three ints; a missing save reads as 0/0/0.
        Date last = new Date();
        last.Day = SaveDataManager.LoadIntData("DailyBonusDay");
        last.Month = SaveDataManager.LoadIntData("DailyBonusMonth");
        last.Year = SaveDataManager.LoadIntData("DailyBonusYear");

        System.DateTime now = System.DateTime.Now;
        if (last.Day == now.Day && last.Month == now.Month && last.Year == now.Year)
        {
            enabled = false;
            return;
        }

        GivePrize((Enums.FortunaItemEnum)Random.Range(1, 7));

        SaveDataManager.SaveIntData("DailyBonusDay", now.Day);
        SaveDataManager.SaveIntData("DailyBonusMonth", now.Month);
        SaveDataManager.SaveIntData("DailyBonusYear", now.Year);

        enabled = false;
    }

    /// <summary>
    /// WHAT and WHATTWO give nothing.
    /// </summary>
    void GivePrize(Enums.FortunaItemEnum prize)
    {
        User player = GameManagerSingleton.Instance.Player;
        string given = "nothing";

        switch (prize)
        {
            case Enums.FortunaItemEnum.COINS:
                player.AddCoins(CoinsBonus);
                given = CoinsBonus + " coins";
                break;
            case Enums.FortunaItemEnum.COINSTWO:
                player.AddCoins(CoinsTwoBonus);
                given = CoinsTwoBonus + " coins";
                break;
            case Enums.FortunaItemEnum.GEMS:
                player.AddGems(GemsBonus);
                given = GemsBonus + " gem";
                break;
            case Enums.FortunaItemEnum.EPICOBSTACLE:
                List<Item> epics = GameManagerSingleton.Instance.AllGameItems.FindAll(x => x.ItemType == Enums.ItemTypeEnum.EPICOBSTACLE);
                if (epics.Count > 0)
                {
                    Item item = epics[Random.Range(0, epics.Count)];
                    item.Count += 1;
                    item.IsBuyed = true;
                    player.AddItemToThePlayerItemsList(item);
                    // Saved the way Shop saves a bought epic obstacle: the bought flag and the count.
                    GetComponent<Shop>().UpdateGlobalItemsData(item);
                    player.SaveUserData();
                    given = "1 " + item.ItemName;
                }
                break;
            default:
                break;
        }

        Debug.Log("Daily bonus: " + prize + " (" + given + ")");
    }
}
