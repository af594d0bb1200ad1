/*
 * Drives the pre-level selection screen: it lists hero, hexagon and obstacle items from
 * GameManagerSingleton, lets bought ones be chosen and unbought ones be purchased, then hands the
 * choices to the grid and game components to start a level. UpdateData builds one row per such
 * item and parents it under the player or shop list. Each row's Toggle listener moves the row
 * between lists and updates CurrentHex, CurrentHero and CurrentObsacles. LateUpdate enables the
 * play button once all three selections exist. OnEnable wires the buttons, and OnDisable removes
 * those listeners and the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ChooseLevelDataManager : MonoBehaviour
{
    public static ChooseLevelDataManager Instance;

    [Header("___Current___")]
    public GameObject CurrentHex;
    public GameObject CurrentHero;

    [Header("___Transforms___")]
    public List<GameObject> CurrentObsacles = new List<GameObject>();

    public Transform ChoosedListTransf;
    public Transform PlayerListTransf;
    public Transform ShopListTransf;

    private List<GameObject> _recordList;
    private List<GameObject> _choosedList;

    public GameObject PanelObj;
    public GameObject ItemPrefab;

    public Button playBtn;
    public Button menuBtn;

    private GameObject CurrentHexObj;
    private GameObject CurrentHeroObj;

    /// <summary>
    /// Field initializer: the singleton is read once, when this component object is created, and is
    /// not re-read on each use.
    /// </summary>
    private GameManagerSingleton _gameManager = GameManagerSingleton.Instance;


    private void OnEnable()
    {
        Instance = this;
        UpdateData();


        // The selected prefabs are assigned to the GridGenerator and GridController on this
        // GameObject before those components and GameController are switched on, so the values are
        // already set when they are enabled. The hero prefab is instantiated here, and its
        // SimplePathFindingAI becomes the controller's player.
        playBtn.onClick.AddListener(() =>
            {
                this.GetComponent<GridGenerator>().HexagonPrefab = CurrentHex;
                this.GetComponent<GridController>().player = Instantiate(CurrentHero).GetComponent<SimplePathFindingAI>();
                this.GetComponent<GridGenerator>().ObstaclePrefabs = CurrentObsacles;
                PanelObj.SetActive(false);
                this.GetComponent<GameController>().enabled = true;
                this.GetComponent<GridController>().enabled = true;
                this.GetComponent<GridGenerator>().enabled = true;

                GameController.Instance.SetLevel();
            });

        menuBtn.onClick.AddListener(() =>
        {
            GameController.Instance.Loadlevel("MainMenu");
        });


    }

    private void UpdateData()
    {
        // Destroys rows from any previous build, so calling this again after a purchase rebuilds
        // the lists instead of duplicating them.
        if (_recordList != null)
        {
            foreach (var item in _recordList)
            {
                Destroy(item);
            }
            _recordList.Clear();
        }

        if (_choosedList != null)
        {
            foreach (var item in _choosedList)
            {
                Destroy(item);
            }
            _choosedList.Clear();
        }

        _choosedList = new List<GameObject>();
        _recordList = new List<GameObject>();
        CurrentHexObj = null;
        CurrentHexObj = null;


        for (int i = 0; i < _gameManager.AllGameItems.Count; i++)
        {
            // Declared inside the loop, so each row's listeners capture their own item and obj.
            var item = _gameManager.AllGameItems[i];

            // Only hero, hexagon and obstacle items get a row; other item types are skipped.
            if (item.ItemType == Enums.ItemTypeEnum.HERO || item.ItemType == Enums.ItemTypeEnum.HEXAGON || item.ItemType == Enums.ItemTypeEnum.OBSTACLE)
            {
                GameObject obj = (GameObject)Instantiate(ItemPrefab, new Vector3(0, 0, 0), Quaternion.identity);

                if (item.IsBuyed)
                {
                    obj.transform.SetParent(PlayerListTransf, false);
                    obj.transform.localScale = new Vector3(1, 1, 1);

                    var BuyBtn = obj.transform.Find("Buy").gameObject;
                    BuyBtn.transform.Find("GemIcon").gameObject.SetActive(false);
                    BuyBtn.transform.Find("CoinIcon").gameObject.SetActive(false);
                    BuyBtn.transform.Find("Text").GetComponent<Text>().text = "Choose";
                    // For a bought item the toggle works inverted: turning it off (x false)
                    // chooses the item and moves the row to the chosen list, and turning it back
                    // on returns the row to the player list and clears that choice.
                    BuyBtn.GetComponent<Toggle>().onValueChanged.AddListener((x) =>
                    {
                        if (x == false)
                        {

                            obj.transform.SetParent(ChoosedListTransf, false);

                            if (item.ItemType == Enums.ItemTypeEnum.HEXAGON)
                            {
                                // Only one hexagon can be chosen. Setting the previous row's
                                // toggle to on runs that row's own listener, which moves it back
                                // and sets CurrentHex to null. CurrentHex is assigned after that
                                // call so the new choice is not wiped.
                                if (CurrentHexObj != null && CurrentHexObj != obj)
                                {
                                    CurrentHexObj.transform.SetParent(PlayerListTransf, false);
                                    obj.transform.Find("Buy").transform.Find("Text").GetComponent<Text>().text = "Choose";
                                    CurrentHexObj.transform.Find("Buy").GetComponent<Toggle>().isOn = true;
                                }

                                CurrentHex = item.ItemObj;
                                CurrentHexObj = obj;

                                BuyBtn.transform.Find("Text").GetComponent<Text>().text = "Remove";

                            }
                            else if (item.ItemType == Enums.ItemTypeEnum.HERO)
                            {


                                // The same single-choice rule applies to heroes, with CurrentHero
                                // reassigned after the previous row's listener has cleared it.
                                if (CurrentHeroObj != null && CurrentHeroObj != obj)
                                {
                                    CurrentHeroObj.transform.SetParent(PlayerListTransf, false);
                                    obj.transform.Find("Buy").transform.Find("Text").GetComponent<Text>().text = "Choose";
                                    CurrentHeroObj.transform.Find("Buy").GetComponent<Toggle>().isOn = true;
                                }

                                CurrentHero = item.ItemObj;
                                CurrentHeroObj = obj;
                                BuyBtn.transform.Find("Text").GetComponent<Text>().text = "Remove";
                            }
                            else if (item.ItemType == Enums.ItemTypeEnum.OBSTACLE)
                            {

                                // Obstacles have no single-choice limit; each chosen one is added
                                // to the list, so several can be active at once.
                                CurrentObsacles.Add(item.ItemObj);
                                BuyBtn.transform.Find("Text").GetComponent<Text>().text = "Remove";


                            }


                        }
                        else if (x == true)
                        {
                            obj.transform.SetParent(PlayerListTransf, false);

                            if (item.ItemType == Enums.ItemTypeEnum.HEXAGON)
                            {

                                CurrentHex = null;


                            }
                            else if (item.ItemType == Enums.ItemTypeEnum.HERO)
                            {

                                CurrentHero = null;
                            }
                            else if (item.ItemType == Enums.ItemTypeEnum.OBSTACLE)
                            {
                                CurrentObsacles.Remove(item.ItemObj);
                            }

                            BuyBtn.transform.Find("Text").GetComponent<Text>().text = "Choose";
                        }

                        Debug.Log(item.ItemType);
                    });


                }
                else
                {
                    obj.transform.SetParent(ShopListTransf, false);
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    GameObject BuyBtn = obj.transform.Find("Buy").gameObject;

                    // The button shows the coin price when it is above zero and otherwise the
                    // crystal price, hiding the other currency's icon.
                    if (item.ItemCoinsPrice > 0)
                    {
                        BuyBtn.transform.Find("GemIcon").gameObject.SetActive(false);
                        BuyBtn.transform.Find("Text").GetComponent<Text>().text = item.ItemCoinsPrice.ToString();
                    }
                    else
                    {
                        BuyBtn.transform.Find("CoinIcon").gameObject.SetActive(false);
                        BuyBtn.transform.Find("Text").GetComponent<Text>().text = item.ITemCrystallsPrice.ToString();
                    }




                    // Affordability is checked once, when the row is built: both counts must cover
                    // both prices. For example, 50 coins against a 100-coin price leaves the
                    // toggle non-interactable. Rows that pass get a listener that buys the item on
                    // any toggle change.
                    if (GameManagerSingleton.Instance.Player.CoinsCount >= item.ItemCoinsPrice && GameManagerSingleton.Instance.Player.CrystallsCount >= item.ITemCrystallsPrice)
                    {


                        BuyBtn.GetComponent<Toggle>().onValueChanged.AddListener((x) =>
                        {
                            var player = GameManagerSingleton.Instance.Player;

                            if (item.ItemCoinsPrice > 0)
                            {
                                player.CoinsCount -= item.ItemCoinsPrice;
                            }

                            if (item.ITemCrystallsPrice > 0)
                            {
                                player.CrystallsCount -= item.ITemCrystallsPrice;
                            }

                            item.IsBuyed = true;

                            player.AddItemToThePlayerItemsList(item);

                            // The purchase flag is persisted under the ID of the item found by
                            // matching name, and then the player data is saved.
                            foreach (var gameItem in GameManagerSingleton.Instance.AllGameItems)
                            {
                                if (gameItem.ItemName == item.ItemName)
                                {
                                    SaveDataManager.SaveStringData(gameItem.ItemID.ToString(), gameItem.IsBuyed.ToString());
                                    break;
                                }
                            }

                            player.SaveUserData();


                            // Rebuilding moves the bought item from the shop list to the player
                            // list, where it gets the choose listener instead.
                            UpdateData();
                        });
                    }
                    else
                    {
                        BuyBtn.GetComponent<Toggle>().interactable = false;
                    }

                }





                obj.transform.Find("Text").GetComponent<Text>().text = item.ItemShortInfo;
                obj.transform.Find("ItemLogo").GetComponent<Image>().sprite = item.ItemIcon;

                _recordList.Add(obj);
            }
        }


    }

    private void LateUpdate()
    {
        // Play is allowed only with a hero, a hexagon and at least one obstacle chosen. This is
        // checked every frame because choices change inside toggle listeners.
        if (CurrentHero != null && CurrentHex != null && CurrentObsacles.Count > 0)
        {
            playBtn.interactable = true;
        }
        else
        {
            playBtn.interactable = false;
        }

    }

    private void OnDisable()
    {
        foreach (var item in _recordList)
        {
            Destroy(item);
        }
        _recordList.Clear();

        // OnEnable adds the button listeners each time, so removing them here keeps a later enable
        // from registering them twice.
        playBtn.onClick.RemoveAllListeners();
        menuBtn.onClick.RemoveAllListeners();
    }


}
