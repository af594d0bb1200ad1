/*
 * Runs the shop screen. It lists either the player's owned items or the buyable catalog in rows
 * built from one prefab, and it handles purchases by taking currency, marking the item as bought,
 * saving it and rebuilding the list. Awake wires the buttons; the two currency buttons call the
 * BuyCoins and BuyCrystalls delegates, which get their handlers on each enable and lose them on
 * each disable. Both lists share _recordList, so building either one destroys the rows of the
 * other. LateUpdate rewrites the balance labels every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using static Enums;
using System.Collections.Generic;

public class Shop : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently constructed Shop.
    /// </summary>
    public static Shop Instance;
    /// <summary>
    /// Multicast delegate that the coins button invokes; BuyCoinsHandler is added in OnEnable and
    /// removed in OnDisable.
    /// </summary>
    public System.Action BuyCoins;
    public System.Action BuyCrystalls;

    public AudioClip ClickAudio;
    public GameObject CurrenciesPanel;
    public GameObject PointerBack;

    [Header("Buttons")]
    public Button _closeBtn;
    public Button _buyCoinsBtn;
    public Button _buyCrystallsBtn;
    public Button _playerItemsTgl;
    public Button _shopItemsTgl;

    [Header("Texts")]
    public Text _crystalstext;
    public Text _coinsText;

    [Header("Prefabs")]
    public GameObject EmptyItemPrefab;

    [Header("ItemsParent")]
    public GameObject PlayerItemsParent;
    public GameObject ShopItemsParent;

    /// <summary>
    /// Rows of whichever list is built at the moment; each rebuild and OnDisable destroy them
    /// before anything else.
    /// </summary>
    private List<GameObject> _recordList = new List<GameObject>();
    public Shop()
    {
        Instance = this;
    }

    private void Awake()
    {
        _closeBtn.onClick.AddListener(delegate ()
       {
           CloseHandler();
       });

        _playerItemsTgl.onClick.AddListener(delegate ()
       {
           SwitchPanel(0);
       });

        _shopItemsTgl.onClick.AddListener(delegate ()
       {
           SwitchPanel(1);
       });

        _buyCrystallsBtn.onClick.AddListener(delegate ()
        {
            BuyCrystalls();
        });

        _buyCoinsBtn.onClick.AddListener(delegate ()
        {
            BuyCoins();
        });

    }

    private void OnEnable()
    {

        // A video ad is requested each time the shop is enabled.
        AdsManager.Instance.ShowVideoAds();

        foreach (var item in _recordList)
        {
            Destroy(item);
        }
        _recordList.Clear();

        // These additions pair with the removals in OnDisable, so each handler is attached once
        // per active period; without the removals a handler would run twice after reopening.
        BuyCoins += BuyCoinsHandler;
        BuyCrystalls += BuyCrystallsHandler;

        LoadPlayerItems();

        // The shop always opens on the owned-items tab with its toggle drawn as selected.
        SwitchPanel(0);

    }

    private void Start()
    {
        UpdateShop();

        LoadPlayerItems();

    }

    /// <summary>
    /// Repainting the balances each frame also shows currency changes made outside the shop.
    /// </summary>
    private void LateUpdate()
    {
        UpdateShop();
    }

    private void LoadPlayerItems()
    {
        foreach (var item in _recordList)
        {
            Destroy(item);
        }
        _recordList.Clear();

        for (var i = 0; i < GameManagerSingleton.Instance.Player.BuyedItems.Count; i++)
        {
            Item item = GameManagerSingleton.Instance.Player.BuyedItems[i];
            
            // Smart items are counted consumables: one with a Count of 2 shows "x2", and one with
            // a Count of 0 gets no row. Non-smart items show no count label.
            if (item.IsSmart && item.Count == 0)
            {
                continue;
            }

            GameObject obj = Instantiate(EmptyItemPrefab);
            obj.transform.Find("Pointer").gameObject.SetActive(false);
            if (!item.IsSmart)
            {
                obj.transform.FindChild("CountInfo").gameObject.SetActive(false);
            }
            else
            {
                obj.transform.FindChild("CountInfo").GetComponent<Text>().text = "x" + item.Count;
            }
            // SetParent keeps the world transform by default, which can change the local scale;
            // the scale is reset to one below.
            obj.transform.SetParent(PlayerItemsParent.transform);
            obj.transform.FindChild("ItemScreen").GetComponent<Image>().sprite = item.ItemIcon;
            obj.transform.FindChild("ItemName").GetComponent<Text>().text = item.ItemName;
            obj.transform.FindChild("ShortItemInfo").GetComponent<Text>().text = item.ItemShortInfo;
            // Owned rows have no buy button.
            obj.transform.FindChild("BuyItem").gameObject.SetActive(false);

            obj.transform.localScale = new Vector3(1, 1, 1);
            _recordList.Add(obj);
        }
    }

    private void LoadShopItems()
    {
        // Opening the catalog hides the hint pointer next to the shop toggle.
        if (_shopItemsTgl.transform.parent.Find("Pointer").gameObject.activeInHierarchy)
        {
            _shopItemsTgl.transform.parent.Find("Pointer").gameObject.SetActive(false);
        }

        foreach (var item in _recordList)
        {
            Destroy(item);
        }
        _recordList.Clear();

        List<Item> items = GameManagerSingleton.Instance.AllGameItems;
        for (var i = 0; i < items.Count; i++)
        {
            Item item = items[i];
            // Listed when not yet bought, or when smart, since smart items can be bought again and
            // each purchase adds one to Count.
            if (!item.IsBuyed || item.IsSmart)
            {
                GameObject obj = Instantiate(EmptyItemPrefab);
                obj.transform.SetParent(ShopItemsParent.transform);
                // The hint pointer appears only on the Knight row, and only while the LoginManager
                // on this object reports a new player.
                if(item.ItemName == "Knight" && GetComponent<LoginManager>().isNewPlayer)
                {
                    obj.transform.Find("Pointer").gameObject.SetActive(true);
                }
                else
                {
                    obj.transform.Find("Pointer").gameObject.SetActive(false);
                }
                obj.transform.FindChild("CountInfo").gameObject.SetActive(false);
                obj.transform.FindChild("ItemScreen").GetComponent<Image>().sprite = item.ItemIcon;
                obj.transform.FindChild("ItemName").GetComponent<Text>().text = item.ItemName;
                obj.transform.FindChild("ShortItemInfo").GetComponent<Text>().text = item.ItemShortInfo;

                // A coin price wins: the crystal icon and price show only when the coin price is
                // 0, and when both prices are 0 neither is filled in.
                if (item.ItemCoinsPrice > 0)
                {
                    obj.transform.FindChild("BuyItem").FindChild("CoinsImage").gameObject.SetActive(true);
                    obj.transform.FindChild("BuyItem").FindChild("Text").GetComponent<Text>().text = item.ItemCoinsPrice.ToString();
                }

                else if (item.ITemCrystallsPrice > 0)
                {
                    obj.transform.FindChild("BuyItem").FindChild("CrystallsImage").gameObject.SetActive(true);
                    obj.transform.FindChild("BuyItem").FindChild("Text").GetComponent<Text>().text = item.ITemCrystallsPrice.ToString();
                }



                // Both balances must cover both prices, and a zero price always passes: with 100
                // coins and a coin price of 150 the button is left non-interactable. Affordability
                // is judged when the row is built.
                if (GameManagerSingleton.Instance.Player.CoinsCount >= item.ItemCoinsPrice && GameManagerSingleton.Instance.Player.CrystallsCount >= item.ITemCrystallsPrice)
                {
                    obj.transform.FindChild("BuyItem").GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        if(item.ItemName == "Knight" && GetComponent<LoginManager>().isNewPlayer)
                        {
                            PointerBack.SetActive(true);
                        }
                        Starter.Instance.ClickSource.PlayOneShot(ClickAudio);
                        var player = GameManagerSingleton.Instance.Player;

                        // Each currency is taken only when its price is positive.
                        if (item.ItemCoinsPrice > 0)
                        {
                            player.CoinsCount -= item.ItemCoinsPrice;
                        }

                        if (item.ITemCrystallsPrice > 0)
                        {
                            player.CrystallsCount -= item.ITemCrystallsPrice;
                        }

                        // After this, a non-smart item fails the filter above and drops out of the
                        // catalog on the rebuild below.
                        item.Count += 1;
                        item.IsBuyed = true;

                        // The player's list is updated first, then the per-type unlock data and
                        // finally the player's own save.
                        player.AddItemToThePlayerItemsList(item);

                        UpdateGlobalItemsData(item);

                        player.SaveUserData();

                        UpdateShop();
                        // Rebuilding judges affordability again against the new balances.
                        LoadShopItems();
                    });
                }
                else
                {
                    obj.transform.FindChild("BuyItem").GetComponent<Button>().interactable = false;
                }

                obj.transform.localScale = new Vector3(1, 1, 1);
                _recordList.Add(obj);
                obj = null;
            }

        }
    }

    /// <summary>
    /// 0 - PlayerItems
    /// 1 - Shop
    /// </summary>
    void SwitchPanel(int index)
    {
        switch (index)
        {
            case 0:
                // The selected tab gets the warm outline and its checkmark; the other tab gets the
                // grey outline. Case 1 mirrors this.
                _playerItemsTgl.transform.Find("Label").GetComponent<Outline>().effectColor = new Color32(171, 127, 53, 173);
                _shopItemsTgl.transform.Find("Label").GetComponent<Outline>().effectColor = new Color32(81, 81, 81, 173);

                _playerItemsTgl.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = true;
                _shopItemsTgl.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = false;

                LoadPlayerItems();
                break;
            case 1:
                _playerItemsTgl.transform.Find("Label").GetComponent<Outline>().effectColor = new Color32(81, 81, 81, 173);
                _shopItemsTgl.transform.Find("Label").GetComponent<Outline>().effectColor = new Color32(171, 127, 53, 173);

                _playerItemsTgl.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = false;
                _shopItemsTgl.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = true;

                LoadShopItems();
                break;
            default:
                Debug.Log("Error");
                break;
        }
    }

    void BuyCoinsHandler()
    {
        Starter.Instance.ClickSource.PlayOneShot(ClickAudio);
        // CurrencyType is set before the component is enabled and the panel activated, so
        // MiniInAppShop's OnEnable already sees it.
        CurrenciesPanel.GetComponent<MiniInAppShop>().CurrencyType = MiniInAppShop.CurrencyTypeEnum.COINS;
        CurrenciesPanel.GetComponent<MiniInAppShop>().enabled = true;
        CurrenciesPanel.SetActive(true);
    }

    void BuyCrystallsHandler()
    {
        Starter.Instance.ClickSource.PlayOneShot(ClickAudio);
        CurrenciesPanel.GetComponent<MiniInAppShop>().CurrencyType = MiniInAppShop.CurrencyTypeEnum.GEMS;
        CurrenciesPanel.GetComponent<MiniInAppShop>().enabled = true;
        CurrenciesPanel.SetActive(true);
    }

    /// <summary>
    /// Saves a bought item's unlock state by item type. Keys are ID strings, and booleans are saved
    /// as text through bool.ToString, such as "False". Types not handled here save nothing.
    /// </summary>
    public void UpdateGlobalItemsData(Item item)
    {
        // Finds the thematic with the item's name, then unlocks it and its first level, so
        // LevelList must not be empty.
        if (item.ItemType == ItemTypeEnum.THEMATIC)
        {
            var themList = GameManagerSingleton.Instance.AllGameThematics;
            foreach (Thematic th in themList)
            {
                if (th.ThematicName == item.ItemName)
                {
                    th.ThematicLocked = false;
                    SaveDataManager.SaveStringData(th.ThematicID.ToString(), th.ThematicLocked.ToString());
                    th.LevelList[0].Locked = false;
                    SaveDataManager.SaveStringData(th.LevelList[0].Id.ToString(), th.LevelList[0].Locked.ToString());
                    break;
                }
            }
        }
        else if (item.ItemType == ItemTypeEnum.HERO || item.ItemType == ItemTypeEnum.HEXAGON || item.ItemType == ItemTypeEnum.OBSTACLE)
        {
            // Saves the bought flag of the first catalog item with the same name.
            var itemList = GameManagerSingleton.Instance.AllGameItems;
            foreach (Item _item in itemList)
            {
                if (_item.ItemName == item.ItemName)
                {
                    SaveDataManager.SaveStringData(_item.ItemID.ToString(), _item.IsBuyed.ToString());
                    break;
                }
            }
        }
        else if (item.ItemType == ItemTypeEnum.LEVEL)
        {
            // Unlocks and saves the first level whose name matches the item.
            var levelList = GameManagerSingleton.Instance.AllGameLevels;
            foreach (Level _level in levelList)
            {
                if (_level.LevelName == item.ItemName)
                {
                    _level.Locked = false;
                    SaveDataManager.SaveStringData(_level.Id.ToString(), _level.Locked.ToString());
                    break;
                }
            }
        }
        else if (item.ItemType == ItemTypeEnum.EPICOBSTACLE)
        {
            var epicItems = GameManagerSingleton.Instance.AllGameItems;
            foreach (Item _item in epicItems)
            {
                if (_item.ItemName == item.ItemName)
                {
                    SaveDataManager.SaveStringData(_item.ItemID.ToString(), _item.IsBuyed.ToString());
                    // Uses the same ItemID plus " epicCount" key that GameMenu writes after each
                    // use, so the stored count stays shared.
                    SaveDataManager.SaveIntData(_item.ItemID.ToString() + " epicCount", _item.Count);
                    break;
                }
            }
        }
        else if (item.ItemType == ItemTypeEnum.ADS)
        {
            // Removes ads and saves the item's bought flag directly, with no name lookup.
            AdsManager.Instance.RemoveAllAds();
            Debug.Log("HideADs");
            SaveDataManager.SaveStringData(item.ItemID.ToString(), item.IsBuyed.ToString());
        }
    }

    private void UpdateShop()
    {

        _crystalstext.text = GameManagerSingleton.Instance.Player.CrystallsCount.ToString();
        _coinsText.text = GameManagerSingleton.Instance.Player.CoinsCount.ToString();
    }

    /// <summary>
    /// Closes the shop through Starter: it hides the shop object, disables this component, which
    /// runs OnDisable's cleanup, shows the main menu and hides the back-pointer hint.
    /// </summary>
    private void CloseHandler()
    {
        Starter.Instance.ClickSource.PlayOneShot(ClickAudio);
        Starter.Instance.ShopGameObject.SetActive(false);
        Starter.Instance.GlobalScripts.GetComponent<Shop>().enabled = false;
        Starter.Instance.MainMenuObj.SetActive(true);
        PointerBack.SetActive(false);
    }

    /// <summary>
    /// Detaches the currency handlers and destroys the shown rows; OnEnable builds them again on
    /// the next opening.
    /// </summary>
    private void OnDisable()
    {
        BuyCoins -= BuyCoinsHandler;
        BuyCrystalls -= BuyCrystallsHandler;

        foreach (var item in _recordList)
        {
            Destroy(item);
        }
        _recordList.Clear();
    }

    private void OnDestroy()
    {

    }
}
