/*
 * Runs the main menu: it wires the menu buttons and sound toggles, opens the level-selection and
 * shop panels, animates the settings and others panels, and handles quitting and asynchronous
 * scene loading. Start applies the saved ad and localization settings. Update keeps the ad state,
 * background music and loading panel in step with saved data and GameManagerSingleton every frame.
 * The EnabledSettings, EnabledOthers and EnabledExitPanel flags record which panels are open, and
 * ResetUI returns the menu to its default layout before panels switch.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Starter : MonoBehaviour
{
    public UnityEngine.UI.Button ExitButton;
    public UnityEngine.UI.Button AcceptButton;

    public UnityEngine.UI.Button StartButton;
    public UnityEngine.UI.Button SettingButton;
    public UnityEngine.UI.Button OtherButton;
    public UnityEngine.UI.Button StoreButton;

    public UnityEngine.UI.Toggle VolumeTgl;
    public UnityEngine.UI.Toggle MusicTgl;

    // Main Menu Panels
    public UnityEngine.GameObject LoadObj;
    public UnityEngine.GameObject MainMenuObj;
    public UnityEngine.GameObject LevelManagerObj;
    public UnityEngine.GameObject ShopGameObject;

    // Exit Panels
    public UnityEngine.GameObject ExitPanel;

    public UnityEngine.GameObject GlobalScripts;

    public UnityEngine.GameObject AnalyticsPrefab;

    public UnityEngine.Animator SettingBtnAnim;
    public UnityEngine.Animator SettingsAnim;

    public UnityEngine.Animator OthersAnim;
    public UnityEngine.Animator OtherBtnAnim;

    /// <summary>
    /// Load percentage from 0 to 100, written by LoadLevelAsync and read by Update to fill the
    /// loading text and bar.
    /// </summary>
    private int LoadProgress;
    private int exitTapCounter;

    bool EnabledSettings;
    bool EnabledExitPanel;
    bool EnabledOthers;
    /// <summary>
    /// True once a scene load has started; it stops the Escape key from opening the exit panel
    /// during loading.
    /// </summary>
    bool LoadLevel;

    public UnityEngine.AudioClip ClickClip;
    public UnityEngine.AudioSource ClickSource;
    public UnityEngine.AudioSource BGMusic;


    //Instance
    public static Starter Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (SaveDataManager.LoadStringData("48", string.Empty) == "true" && AdsManager.Instance.EnabledBannerAds)
        {
            AdsManager.Instance.RemoveAllAds();
            Debug.Log("HideADs");
        }

        // Zero means no stored choice, so the default localization stays. A stored value is cast
        // to the enum, and the localization event is raised.
        if (SaveDataManager.LoadIntData("Localization", 0) != 0)
        {
            byte LocalizationEnum = (byte)SaveDataManager.LoadIntData("Localization", 0);
            LocalizationManager.Localization = (Enums.LocalizationEnum)LocalizationEnum;
            GameManagerSingleton.Instance.ThrowLocalizationEvent();
        }

        //Btns
        StartButton.onClick.AddListener(() => { PlayHandler(); });
        SettingButton.onClick.AddListener(() => { SettingsHandler(); });
        StoreButton.onClick.AddListener(() => { StoreHandler(); });
        ExitButton.onClick.AddListener(() => { CloseExitPanelHandler(); });
        AcceptButton.onClick.AddListener(() => { ExitHandler(); });
        OtherButton.onClick.AddListener(() => { OthersHandler(); });

        //Toggles
        VolumeTgl.onValueChanged.AddListener((x) => { ChangeSettings(0); });
        MusicTgl.onValueChanged.AddListener((x) => { ChangeSettings(1); });

    }

    private void Update()
    {


            // Checked every frame: with the saved flag set and banners enabled, ads are removed;
            // otherwise the banner is shown.
            if (SaveDataManager.LoadStringData("48", string.Empty) == "true" && AdsManager.Instance.EnabledBannerAds)
            {
                AdsManager.Instance.RemoveAllAds();
                Debug.Log("HideADs");
            }
            else
            {
            AdsManager.Instance.ShowBannerAds();

        }


        // BGMusic.enabled tracks the current state, so Pause or Play runs only when the music
        // setting actually changes, not every frame.
        if (!GameManagerSingleton.Instance.enabledMusic)
        {
            if (BGMusic.enabled)
            {
                BGMusic.Pause();
                BGMusic.enabled = false;
            }
        }
        else
        {
            if (!BGMusic.enabled)
            {
                BGMusic.enabled = true;
                BGMusic.Play();
            }
        }

        //Back key button
        if (Input.GetKeyDown(KeyCode.Escape) && !LoadLevel)
        {

            // Two presses quit. The first opens the exit panel with the counter at 1, and a second
            // press while the panel is open brings it to 2 and calls Application.Quit.
            if (!EnabledExitPanel)
            {
                ExitPanel.SetActive(true);
                exitTapCounter = 0;
                EnabledExitPanel = true;
                exitTapCounter += 1;
            }
            else
            {
                exitTapCounter += 1;
            }

            if (exitTapCounter >= 2)
            {
                EnabledExitPanel = false;
                ExitPanel.SetActive(false);
                exitTapCounter = 0;

                Application.Quit();
            }
        }

        //Load Panel
        if (this.LoadObj.activeInHierarchy == true)
        {
            this.LoadObj.transform.Find("LoadingText").GetComponent<Text>().text = LocalizationManager.LoadTextByLocaliz("Loading") + "..." + this.LoadProgress + "%";
            this.LoadObj.transform.Find("LoadingBar").GetComponent<Slider>().value = this.LoadProgress;
        }

    }

    //For default
    private void ResetUI()
    {
        // Restores the buttons' rotation, the panels' background positions and the open flags, so
        // the panels reopen from a closed state.
        this.SettingButton.transform.localRotation = new Quaternion(0.0f, 0.0f, 3.258414e-07f, -1f);
        this.OtherButton.transform.rotation = new Quaternion(0.0f, 0.0f, 3.258414e-07f, -1f);
        EnabledSettings = false;
        EnabledOthers = false;
        GameObject.Find("SettingsPanel").transform.Find("BG").GetComponent<RectTransform>().localPosition = new Vector3(3.051758e-05f, -412.5f);
        GameObject.Find("OthersPanel").transform.Find("BG").GetComponent<RectTransform>().localPosition = new Vector3(-1.525879e-05f, -502f);
    }

    //Exit Panel HandleOnClick
    void CloseExitPanelHandler()
    {
        ResetUI();
        MainMenuObj.SetActive(true);
        EnabledExitPanel = false;
        ExitPanel.SetActive(false);
        exitTapCounter = 0;
    }

    /// <summary>
    /// Same reset as CloseExitPanelHandler, then quits the application.
    /// </summary>
    void ExitHandler()
    {
        ResetUI();
        MainMenuObj.SetActive(true);
        EnabledExitPanel = false;
        ExitPanel.SetActive(false);
        exitTapCounter = 0;
        Application.Quit();
    }


    //Play HandleOnClick
    void PlayHandler()
    {
        ClickSource.PlayOneShot(ClickClip);
        ResetUI();
        MainMenuObj.SetActive(false);
        LevelManagerObj.SetActive(true);
        GlobalScripts.GetComponent<LevelManager>().enabled = true;
    }

    //Settings HandleOnClick
    void SettingsHandler()
    {

        ClickSource.PlayOneShot(ClickClip);
        // Each click alternates between playing the Show and Hide animations on the button and its
        // panel.
        if (!EnabledSettings)
        {
            this.SettingBtnAnim.Play("Show");

            this.SettingsAnim.Play("Show");

            EnabledSettings = true;
        }
        else
        {

            this.SettingBtnAnim.Play("Hide");

            this.SettingsAnim.Play("Hide");

            EnabledSettings = false;
        }
    }

    //Other HandleOnClick
    void OthersHandler()
    {

        ClickSource.PlayOneShot(ClickClip);
        if (!EnabledOthers)
        {
            this.OtherBtnAnim.Play("Show");

            this.OthersAnim.Play("Show");

            EnabledOthers = true;
        }
        else
        {

            this.OtherBtnAnim.Play("Hide");

            this.OthersAnim.Play("Hide");

            EnabledOthers = false;
        }
    }

    //Store HandleOnClick
    void StoreHandler()
    {

        // Like PlayHandler, but it shows the shop panel and enables the Shop component on
        // GlobalScripts in place of the level manager.
        ClickSource.PlayOneShot(ClickClip);
        ResetUI();
        MainMenuObj.SetActive(false);
        ShopGameObject.SetActive(true);
        GlobalScripts.GetComponent<Shop>().enabled = true;
    }


    //Volume + Music Settings HandleOnClick
    void ChangeSettings(int param)
    {
        // A toggle that is on means off: VolumeTgl on mutes all audio, and MusicTgl on clears the
        // music flag that Update uses to stop BGMusic.
        switch (param)
        { 
            case 0: //Sound
                if (VolumeTgl.isOn)
                {
                    AudioListener.volume = 0;
                }
                else
                {
                    AudioListener.volume = 1;
                }
                break;
            case 1: //Music
                if (MusicTgl.isOn)
                {
                    GameManagerSingleton.Instance.enabledMusic = false;
                }
                else
                {
                    GameManagerSingleton.Instance.enabledMusic = true;
                }
                break;
        }
    }

    public void Loadlevel(string index)
    {
        this.LoadObj.SetActive(true);
        // Set before the coroutine starts, so Escape is ignored from the first loading frame.
        this.LoadLevel = true;

        StartCoroutine(LoadLevelAsync(index));
    }

    #region tasks
    IEnumerator LoadLevelAsync(string index)
    {
        AsyncOperation asyncOperation = Application.LoadLevelAsync(index);
        this.LoadProgress = Mathf.RoundToInt(asyncOperation.progress);
        while (!asyncOperation.isDone)
        {
            // Scales the 0 to 1 progress to a percentage (for example, 0.45 becomes 45) and
            // yields, so the value updates once per frame until the load finishes.
            float progress = asyncOperation.progress * 100f;
            this.LoadProgress = Mathf.RoundToInt(progress);
            yield return true;
        }
    }
    #endregion
    public void OnApplicationQuit()
    {
    }

    public void OpenPolicy()
    {
        Application.OpenURL("http://policy.example/policy.html");
    }
}
