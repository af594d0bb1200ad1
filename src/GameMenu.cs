/*
 * Runs the in-game menu: a pause button, a toggle for a side panel that slides in and out by
 * animation, and a row of buttons for the epic obstacles the player has bought. Awake gathers the
 * bought items of the epic-obstacle type in list order and spawns one button for each, up to
 * maxEpicObstacles, under the scroll parent. Clicking one hands the item's object to the grid
 * controller as its next obstacle and spends a use unless the grid's free flag is set. Spawned
 * buttons are kept in recordList so OnDestroy can destroy them and remove every listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    /// <summary>
    /// Looked up in Awake, which needs a scene object named GlobalScripts that carries a
    /// GridController.
    /// </summary>
    private GridController gridContr;
    
	public Button pauseBtn;
    public Button OthersBtn;
    public GameObject OthersPanel;
	public GameObject PrefabEpicObstacle;
	public Transform ScrollSpawnTransf;

    private bool _othersPanelActive;
    
    /// <summary>
    /// Holds every bought epic obstacle, which can be more than the number of buttons shown.
    /// </summary>
    private System.Collections.Generic.List<Item> CurrentEpicObstacles = new System.Collections.Generic.List<Item>();
    private System.Collections.Generic.List<GameObject> recordList = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Caps the buttons: with 5 bought epic obstacles and a cap of 3, only the first three in
    /// BuyedItems order get one.
    /// </summary>
    public int maxEpicObstacles = 3;

    private void Awake()
    {
        gridContr = GameObject.Find("GlobalScripts").GetComponent<GridController>();
        pauseBtn.onClick.AddListener(
            delegate ()
            {
                PauseHandlerOnClick();
            }
        );

		OthersBtn.onClick.AddListener (delegate () {
			OthersHandlerOnClick ();
		});
		
		foreach( var item in GameManagerSingleton.Instance.Player.BuyedItems)
		{
			if(item.ItemType == Enums.ItemTypeEnum.EPICOBSTACLE)
            {
				CurrentEpicObstacles.Add(item);
			}
		}
        // Stops at the smaller of the two counts, so 2 bought with a cap of 3 spawns 2 buttons.
        for(int i = 0; i < CurrentEpicObstacles.Count && i < maxEpicObstacles; i++)
        {
                GameObject obj = Instantiate(PrefabEpicObstacle);
				obj.transform.SetParent(ScrollSpawnTransf, false);
				// Forces unit scale whatever scale the prefab carries, so each button matches the
				// layout.
				obj.transform.localScale = new Vector3(1,1,1);
				obj.GetComponent<Image>().sprite = CurrentEpicObstacles[i].ItemIcon;
				obj.transform.Find("Count").GetComponent<Text>().text = "x" + CurrentEpicObstacles[i].Count;
                // A fresh local per pass gives each click handler its own item; a closure over i
                // would see the value the loop ended on.
                var item = CurrentEpicObstacles[i]; 
                obj.GetComponent<Button>().onClick.AddListener(delegate() {
                    // With no uses left, only a free placement may still take the obstacle.
                    if(!gridContr.NextFreeEpicObstacle && item.Count <= 0) return;
                    gridContr.EpicObstacle = item.ItemObj;
                    // A free placement clears the flag and leaves the count alone; otherwise one
                    // use is taken from the item, saved as the shop saves it, and its label is refreshed.
                    if(!gridContr.NextFreeEpicObstacle)
                    {
                        item.Count -= 1;
                        SaveDataManager.SaveIntData(item.ItemID.ToString() + " epicCount", item.Count);
                        obj.transform.Find("Count").GetComponent<Text>().text =  "x" + item.Count;
                    }
                    else
                    {
                        gridContr.NextFreeEpicObstacle = false;
                    }
                });
                recordList.Add(obj);
        }

    }

	private void OthersHandlerOnClick()
    {
        // Starts false, so the first click plays Show and each later click swaps to the other
        // animation.
        if (!_othersPanelActive)
        {
            OthersPanel.GetComponent<Animator>().Play("Show");
            _othersPanelActive = true;
        }
        else
        {
            OthersPanel.GetComponent<Animator>().Play("Hide");
            _othersPanelActive = false;
        }
    }

    /// <summary>
    /// Uses the GridController on this same object rather than gridContr; it shows that
    /// controller's UI and hides the pause button.
    /// </summary>
    private void PauseHandlerOnClick()
    {
        GetComponent<GridController>().UI.SetActive(true);
        pauseBtn.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
		foreach(var item in recordList)
		{
			Destroy(item);
		}
	    recordList.Clear();
	    
        pauseBtn.onClick.RemoveAllListeners();
		OthersBtn.onClick.RemoveAllListeners ();
    }
	
}
