/*
 * Tracks smart items in a list and mirrors a per-item count in save data under the key ItemID
 * followed by "_ Smart", space included. The constructor makes the newest instance the static
 * Instance.
 */
using System.Collections.Generic;

public class SmartItemsManager
{
	public static SmartItemsManager Instance;
	public List<Item> SmartItems = new List<Item> ();

	public SmartItemsManager ()
	{
		Instance = this;
    }
	public void AddSmartItem (Item item)
	{

		SmartItems.Add (item);
		SaveDataManager.SaveIntData (item.ItemID.ToString () + "_ Smart", SaveDataManager.LoadIntData (item.ItemID.ToString () + "_ Smart") + 1);

	}

	public void RemoveSmartItem (Item item)
	{
		SmartItems.Remove (item);
		SaveDataManager.SaveIntData (item.ItemID.ToString () + "_ Smart", SaveDataManager.LoadIntData (item.ItemID.ToString () + "_ Smart") - 1);
	}
}
