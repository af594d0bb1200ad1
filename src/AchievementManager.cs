/*
 * Builds the achievement list UI from GameManagerSingleton's achievements and lets the player
 * close it to return to the main menu. Init destroys any rows it created earlier, then
 * instantiates one prefab row per achievement under the panel transform and fills in its name,
 * description and logo. The static row list is how a later Init or OnDestroy finds and removes
 * those rows. The close button, wired in Start, disables this component and swaps the panel for
 * the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class AchievementManager : MonoBehaviour
{
    public static AchievementManager Instance;
    public Action<Achievement> CompleteAchieveAction;
    public GameObject AchievePrefabObj;
    public Transform AchievemntPanelTransf;
    /// <summary>
    /// Static, so the tracked rows are shared by every instance of this class rather than owned by
    /// one.
    /// </summary>
    private static List<GameObject> _recordList = new List<GameObject>();
    public GameObject AchievementPanel;
    public GameObject mainMenuObj;

    public UnityEngine.UI.Button CloseBtn;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        CloseBtn.onClick.AddListener(() => { CloseHandlerOnClick(); });
    }

    public void Init()
    {
        foreach (GameObject item in _recordList)
        {
            Destroy(item);
        }
        _recordList.Clear();
        foreach (Achievement achievement in GameManagerSingleton.Instance.AllAchievements)
        {
            GameObject obj = (GameObject)Instantiate(this.AchievePrefabObj);
            obj.transform.SetParent(AchievemntPanelTransf, false);
            obj.transform.Find("AchievementName").GetComponent<Text>().text = achievement.Name;
            obj.transform.Find("AchievementDescription").GetComponent<Text>().text = achievement.ShortAchievementData;
            // An unfinished achievement shows its own icon; a finished one gets the star image at
            // a fixed 146 by 139 size instead.
            if (!achievement.IsComplete)
            {
                obj.transform.Find("Logo").GetComponent<Image>().sprite = achievement.AchievemntIcon;
            }
            else
            {
                obj.transform.Find("Logo").GetComponent<Image>().sprite = SaveDataManager.LoadImage("Images/StarMark");
                obj.transform.Find("Logo").GetComponent<RectTransform>().sizeDelta = new Vector2(146f, 139f);
            }

            _recordList.Add(obj);
        }

    }

    void CloseHandlerOnClick()
    {
        this.enabled = false;
        AchievementPanel.SetActive(false);
        mainMenuObj.SetActive(true);
    }

    private void OnDestroy()
    {
        foreach (GameObject item in _recordList)
        {
            Destroy(item);
        }
        _recordList.Clear();
    }


}
