/*
 * Drives the level-selection screen in two states: the list of thematics, and the levels of one
 * chosen thematic. LoadThematics recomputes each thematic's progress percent and spawns one button
 * per thematic; a click raises ThematicAction, whose handler swaps them for level buttons that
 * show stars from saved scores. A level click raises LevelAction, which hides this screen, records
 * the level in GameManagerSingleton and asks Starter to load it. Spawned buttons are kept in
 * Childs and destroyed on every switch and on disable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points to the last LevelManager to wake.
	/// </summary>
	public static LevelManager Instance;

	/// <summary>
	/// Raised by the thematic and level buttons; handlers are attached in OnEnable and removed in
	/// OnDisable.
	/// </summary>
	public Action<Thematic> ThematicAction;
	public Action<Level> LevelAction;

	[Header ("UI Prefabs")]
	public GameObject ThematicPefab;
	public GameObject LevelPrefab;

	[Header ("UI Transforms")]
	public Transform ThematicsParentScrollObj;
	public Transform LevelsParentScrollObj;

	Thematic CurThematic;
	Level CurLevel;

	[Header ("UI Components")]
	public Button _backBtn;
	public Button _closeBtn;
	public Button _storeBtn;

	/*Texts*/
	public GameObject _titleThematicText;
	public GameObject _titleLevelText;

	[Header ("UI Chooses")]
	public Sprite LockedLevelSprite;
	public Sprite LockedThematicSprite;
	public Sprite DisabledSpriteStar;
	public Sprite EnabledSpriteStar;

	public AudioClip ClickAudio;

	/// <summary>
	/// Buttons spawned for whichever list is showing, destroyed before the next list is built.
	/// </summary>
	List<GameObject> Childs = new List<GameObject> ();

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps one handler per event across enable
	/// cycles; the thematic list is rebuilt on each enable.
	/// </summary>
	void OnEnable ()
	{
		ThematicAction += ThematicHandler;
		LevelAction += LevelHandler;

		LoadThematics ();
	}

	/// <summary>
	/// Button listeners are added here once rather than in OnEnable, so they do not stack up.
	/// </summary>
	void Awake ()
	{
		Instance = this;

		_backBtn.onClick.AddListener (() => {
			Starter.Instance.ClickSource.PlayOneShot (ClickAudio);
			LoadThematics ();
		});
		// Back is hidden on the thematic list and shown only inside a thematic's levels.
		_backBtn.gameObject.SetActive (false);

		_closeBtn.onClick.AddListener (() => {
			CloseHandler ();
		});

		_storeBtn.onClick.AddListener (() => {
			StoreHandler ();
		});
	}

	public void LoadThematics ()
	{
		_backBtn.gameObject.SetActive (false);
		_titleLevelText.SetActive (false);
		_titleThematicText.SetActive (true);

		for (int childNum = 0; childNum < Childs.Count; childNum++) {
			DestroyObject (Childs [childNum]);
		}
		Childs.Clear ();

		LevelsParentScrollObj.gameObject.SetActive (false);
		ThematicsParentScrollObj.gameObject.SetActive (true);
		// Progress is 100 minus the truncated percent of uncleared levels: 7 levels with 2 cleared
		// gives stayCount 5, then 500 / 7 = 71, so progress is 29.
		int clearedCount = 0;
		for (int thematicCounter = 0; thematicCounter < GameManagerSingleton.Instance.AllGameThematics.Count; thematicCounter++) {
			clearedCount = 0;
			foreach (var level in GameManagerSingleton.Instance.AllGameThematics [thematicCounter].LevelList) {
				if (level.BestScore > 0) {
					clearedCount--;
				}
			}
			int stayCount = GameManagerSingleton.Instance.AllGameThematics [thematicCounter].LevelList.Count + clearedCount; //Всего круов - пройдено уровней 
			stayCount = stayCount * 100 / GameManagerSingleton.Instance.AllGameThematics [thematicCounter].LevelList.Count; // Теперь это проценты недоступных 
			GameManagerSingleton.Instance.AllGameThematics [thematicCounter].ThematicProgress = 100 - stayCount;
		}

		for (int thematicCounter = 0; thematicCounter < GameManagerSingleton.Instance.AllGameThematics.Count; thematicCounter++) {
			var thematic = GameManagerSingleton.Instance.AllGameThematics [thematicCounter];
			GameObject go = Instantiate (ThematicPefab, Vector3.zero, Quaternion.identity) as GameObject;
			// SetParent keeps the world position by default, so the local position and scale are
			// reset afterwards.
			go.transform.SetParent (ThematicsParentScrollObj);
			go.transform.localPosition = new Vector3 (0, 0, 0);
			go.transform.localScale = new Vector3 (1, 1, 1);
			go.transform.Find ("ThematicLogo").GetComponent<Image> ().sprite = thematic.ThematicLogo;
			go.transform.Find ("ThematicShortInfo").GetComponent<Text> ().text = thematic.ThematicName;
			go.transform.Find ("ProgressText").GetComponent<Text> ().text = "Complete..." + thematic.ThematicProgress + "%";
			// A locked thematic gets the lock image, the locked background and a non-interactable
			// button.
			if (GameManagerSingleton.Instance.AllGameThematics [thematicCounter].ThematicLocked) {
				go.transform.Find ("LockedImage").gameObject.SetActive (true);
				go.transform.Find ("Background").GetComponent<Image> ().sprite = LockedThematicSprite;
				go.GetComponent<Button> ().interactable = false;
			}
			// thematic is declared inside the loop, so each listener keeps its own thematic rather
			// than reading the shared loop index after the loop ends.
			go.GetComponent<Button> ().onClick.AddListener (() => {
				Starter.Instance.ClickSource.PlayOneShot (ClickAudio);
				ThematicAction (thematic);
			});
			Childs.Add (go);
		}

	}

	/// <summary>
	/// Switches to the level list of the chosen thematic and stores that thematic in
	/// GameManagerSingleton.
	/// </summary>
	void ThematicHandler (Thematic thematic)
	{
		/*Texts*/
		_titleLevelText.SetActive (true);
		_titleThematicText.SetActive (false);

		_backBtn.gameObject.SetActive (true);
		for (int childNum = 0; childNum < Childs.Count; childNum++) {
			DestroyObject (Childs [childNum]);
		}
		Childs.Clear ();

		ThematicsParentScrollObj.gameObject.SetActive (false);
		LevelsParentScrollObj.gameObject.SetActive (true);

		CurThematic = thematic;
		GameManagerSingleton.Instance.SetThematic (thematic);

		for (int levelCounter = 0; levelCounter < CurThematic.LevelList.Count; levelCounter++) {
			GameObject go = Instantiate (LevelPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.SetParent (LevelsParentScrollObj);
			go.transform.localPosition = new Vector3 (0, 0, 0);
			go.transform.localScale = new Vector3 (1, 1, 1);
			Level curlvl = CurThematic.LevelList [levelCounter];
			go.transform.Find ("LevelNumberText").GetComponent<Text> ().text = "" + (levelCounter + 1);
			// curlvl is a per-iteration copy, as with thematic above; the click sound for levels
			// is played in LevelHandler.
			go.GetComponent<Button> ().onClick.AddListener (() => {LevelAction (curlvl);});
			if (curlvl.Locked) {
				go.GetComponent<Image> ().sprite = LockedLevelSprite;
				go.transform.Find ("LockedImage").gameObject.SetActive (true);
				go.GetComponent<Button> ().interactable = false;
			}


			// Unlocked levels light as many StarToggle children as they have stars, or none with
			// enabled sprites; locked levels show three off stars with the disabled sprite.
			if (!CurThematic.LevelList [levelCounter].Locked) {


				int starLvl = CalculateLevelProgress (CurThematic.LevelList [levelCounter]);
				if (starLvl > 0) {
					for (int starCount = 0; starCount < starLvl; starCount++) {
						// The prefab must contain StarToggle0 to StarToggle2, since at most 3
						// stars are set.
						go.transform.Find ("StarToggle" + starCount).GetComponent<Image> ().sprite = EnabledSpriteStar;
						go.transform.Find ("StarToggle" + starCount).GetComponent<Toggle> ().isOn = true;
					}
				} else {
					for (int starCount = 0; starCount < 3; starCount++) {
						go.transform.Find ("StarToggle" + starCount).GetComponent<Toggle> ().isOn = false;
						go.transform.Find ("StarToggle" + starCount).GetComponent<Image> ().sprite = EnabledSpriteStar;
					}
				}


			} else {
				for (int starCount = 0; starCount < 3; starCount++) {
					go.transform.Find ("StarToggle" + starCount).GetComponent<Toggle> ().isOn = false;
					go.transform.Find ("StarToggle" + starCount).GetComponent<Image> ().sprite = DisabledSpriteStar;
				}
			}

			Childs.Add (go);
		}
	}

	/// <summary>
	/// Maps the best score saved under Id + "_score" to stars: above 65000 gives 3, above 35000
	/// gives 2, any positive score gives 1, otherwise 0. For example, 40000 gives 2 and exactly
	/// 35000 gives 1.
	/// </summary>
	int CalculateLevelProgress (Level level)
	{
		/*Save Data Manager*/
		int maxScore = SaveDataManager.LoadIntData (level.Id + "_score");

		if (maxScore > 65000) {
			return 3;
		}
		if (maxScore > 35000) {
			return 2;
		}
		if (maxScore > 0) {
			return 1;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Plays the click sound, hides this screen and turns off the LevelManager component, whose
	/// OnDisable drops the handlers and buttons, then sets the level and loads its scene by name.
	/// </summary>
	void LevelHandler (Level level)
	{
		Starter.Instance.ClickSource.PlayOneShot (ClickAudio);
		CurLevel = level;
		Starter.Instance.LevelManagerObj.SetActive (false);
		Starter.Instance.GlobalScripts.GetComponent<LevelManager> ().enabled = false;
		GameManagerSingleton.Instance.SetLevel (CurLevel);
		Starter.Instance.Loadlevel (CurLevel.LevelName);


	}

	/// <summary>
	/// Hides both lists and this screen, disables the component and shows the main menu;
	/// StoreHandler does the same but opens the shop instead.
	/// </summary>
	void CloseHandler ()
	{
		Starter.Instance.ClickSource.PlayOneShot (ClickAudio);
		ThematicsParentScrollObj.gameObject.SetActive (false);
		LevelsParentScrollObj.gameObject.SetActive (false);
		Starter.Instance.LevelManagerObj.SetActive (false);
		Starter.Instance.GlobalScripts.GetComponent<LevelManager> ().enabled = false;
		Starter.Instance.MainMenuObj.SetActive (true);

	}

	void StoreHandler ()
	{
		Starter.Instance.ClickSource.PlayOneShot (ClickAudio);
		ThematicsParentScrollObj.gameObject.SetActive (false);
		LevelsParentScrollObj.gameObject.SetActive (false);
		Starter.Instance.LevelManagerObj.SetActive (false);
		Starter.Instance.GlobalScripts.GetComponent<LevelManager> ().enabled = false;
		Starter.Instance.ShopGameObject.SetActive (true);
		Starter.Instance.GlobalScripts.GetComponent<Shop> ().enabled = true;

	}

	void OnDisable ()
	{
		ThematicAction -= ThematicHandler;
		LevelAction -= LevelHandler;
		for (int childNum = 0; childNum < Childs.Count; childNum++) {
			DestroyObject (Childs [childNum]);
		}
		Childs.Clear ();
	}


}
