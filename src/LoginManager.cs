/*
 * Shows a name prompt on first launch and wires the language buttons. On enable, if no PlayerName
 * is saved, the login panel opens, and Next creates the player with the typed name and starts the
 * shop guide. Otherwise the existing player is loaded or refreshed and DailyBonus is enabled.
 * Language buttons set LocalizationManager.Localization and raise the singleton's localization
 * event, which calls UpdateData to re-translate the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Enums;

public class LoginManager : MonoBehaviour
{
	/// <summary>
	/// Taken from the input field when Next is clicked.
	/// </summary>
	public string Name
	{
		get;
		private set;
	}

	/// <summary>
	/// Set to false only on the path for a returning player.
	/// </summary>
	public bool isNewPlayer
	{
		get;
		private set;
	}

	public GameObject LoginPanel;
	public Button goNextBtn;
	public InputField nameField;
	public AudioClip ClickAudio;

	public Button RULocaliz, UKLocaliz,DELocaliz, ENUSLocaliz, ENGBLocaliz, FRLocaliz;
	GameManagerSingleton _gameManagerSingleton = GameManagerSingleton.Instance;
	public List<GameObject> PointersList = new List<GameObject>();

	/// <summary>
	/// Finds the texts under the panel's BG child by fixed child names, so the hierarchy must
	/// match.
	/// </summary>
	void UpdateData ()
	{
		Transform t = LoginPanel.transform.Find ("BG");
		t.Find ("AcceptBtn").Find ("Text").GetComponent<Text> ().text = LocalizationManager.LoadTextByLocaliz("Next");
		t.Find ("Clear").Find ("Text").GetComponent<Text> ().text = LocalizationManager.LoadTextByLocaliz("Clear");
		t.Find ("InputName").Find ("Placeholder").GetComponent<Text> ().text = LocalizationManager.LoadTextByLocaliz ("Enter Player Name") + "...";
	}

	void OnEnable ()
	{
		GameManagerSingleton.Instance.UpdateAllLocalizaion += UpdateData;
		// Each constant is cast straight to LocalizationEnum, so it must equal the enum value of
		// that button's language.
		RULocaliz.onClick.AddListener (() => {
			ChooseLocalization(1);
		});
		ENUSLocaliz.onClick.AddListener (() => {
			ChooseLocalization(2);
		});
		ENGBLocaliz.onClick.AddListener (() => {
			ChooseLocalization(3);
		});
		DELocaliz.onClick.AddListener (() => {
			ChooseLocalization(4);
		});
		FRLocaliz.onClick.AddListener (() => {
			ChooseLocalization(5);
		});
		UKLocaliz.onClick.AddListener (() => {
			ChooseLocalization(6);
		});
		isNewPlayer = true;
		// A null or empty saved name counts as no player.
		if (String.IsNullOrEmpty (SaveDataManager.LoadStringData ("PlayerName"))) {
			LoginPanel.SetActive (true);
			goNextBtn.onClick.AddListener (() => {
				AudioSource.PlayClipAtPoint (ClickAudio, transform.position);
				Name = nameField.text;
				SetData ();
			});
		} else {
			// The player is loaded from save only if not already in memory; otherwise OperateData
			// runs on the existing one.
			if (_gameManagerSingleton.Player == null) {
				_gameManagerSingleton.LoadPlayer ();
			} else {
				_gameManagerSingleton.OperateData ();
			}
			isNewPlayer = false;
			GetComponent<DailyBonus> ().enabled = true;
		}
	}
		
	/// <summary>
	/// Opens the shop in place of the main menu and activates every guide pointer.
	/// </summary>
	void EnableGuide ()
	{
		Starter _starter = Starter.Instance;
		_starter.MainMenuObj.SetActive (false);
		_starter.ShopGameObject.SetActive (true);
		_starter.GlobalScripts.GetComponent<Shop> ().enabled = true;
		foreach (var item in PointersList) {
			item.SetActive(true);
		}
	}

	void SetData ()
	{
		// An empty name does nothing, so the panel stays open until a name is entered.
		if (!String.IsNullOrEmpty (Name)) {
			LoginPanel.SetActive (false);
			_gameManagerSingleton.AddNewPlayer (Name, new byte[0]);
			EnableGuide ();
		}
	}

	void ChooseLocalization (int val)
	{
		LocalizationEnum l = (LocalizationEnum) val;
		LocalizationManager.Localization = l;
		GameManagerSingleton.Instance.ThrowLocalizationEvent ();
	}

	void OnDisable ()
	{
		GameManagerSingleton.Instance.UpdateAllLocalizaion -= UpdateData;
		// The click listeners are added on every enable, so they go here too.
		foreach (Button btn in new [] { RULocaliz, UKLocaliz, DELocaliz, ENUSLocaliz, ENGBLocaliz, FRLocaliz, goNextBtn })
			btn.onClick.RemoveAllListeners ();
	}
}
