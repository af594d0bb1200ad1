using System.Collections.Generic;

/// <summary>
/// The player: balances, counts and owned items. Saved at construction, so the next start finds
/// PlayerName, and again by SaveUserData under the keys GameManagerSingleton.LoadPlayer reads.
/// </summary>
public class User
{
    public string Name;
    /// <summary>Not saved; loads as an empty array.</summary>
    public byte[] Avatar;
    public int WinsCount;
    public int LoseCount;
    public int CoinsCount;
    public int CrystallsCount;

    public List<Item> BuyedItems = new List<Item>();

    public User(string name, byte[] avatar, int wins, int loses, int coins, int crystalls)
    {
        Name = name;
        Avatar = avatar;
        WinsCount = wins;
        LoseCount = loses;
        CoinsCount = coins;
        CrystallsCount = crystalls;

        SaveUserData();
    }

    /// <summary>
    /// An item already in the list is not added twice.
    /// </summary>
    public void AddItemToThePlayerItemsList(Item item)
    {
        if (!BuyedItems.Contains(item))
        {
            BuyedItems.Add(item);
        }
    }

    public void SaveUserData()
    {
        SaveDataManager.SaveStringData("PlayerName", Name);
        SaveDataManager.SaveIntData("WinsCount", WinsCount);
        SaveDataManager.SaveIntData("LoseCount", LoseCount);
        SaveDataManager.SaveIntData("CoinsCount", CoinsCount);
        SaveDataManager.SaveIntData("CrystallsCount", CrystallsCount);
    }

    /// <summary>
    /// Adds to the balance and to the lifetime total "CoinsCountAll" that the achievements read,
    /// then saves.
    /// </summary>
    public void AddCoins(int count)
    {
        CoinsCount += count;
        SaveDataManager.SaveIntData("CoinsCountAll", SaveDataManager.LoadIntData("CoinsCountAll") + count);
        SaveUserData();
    }

    /// <summary>
    /// Adds to the balance and to the lifetime total "GemsCountAll" that the achievements read,
    /// then saves.
    /// </summary>
    public void AddGems(int count)
    {
        CrystallsCount += count;
        SaveDataManager.SaveIntData("GemsCountAll", SaveDataManager.LoadIntData("GemsCountAll") + count);
        SaveUserData();
    }
}
