/*
 * In-game HUD holder reached through a static Instance. It caches the Image components of the
 * suicide and acceleration buttons, toggles the player controls and the spectator respawn
 * countdown, and keeps health bars keyed by a uint id. AddNewHpBar spawns a hidden bar and
 * replaces any bar already stored for that id. ClearHpBarDictionary destroys every stored bar and
 * empties the map.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIGame : MonoBehaviour {

	public static UIGame Instance;
	public Button btn_suicide;
	public Button btn_acceleration;

	[HideInInspector]
	public Image img_suicide;
	[HideInInspector]
	public Image img_acceleration;
	public Text txt_suicideCd;
	public Text txt_accelCd;
	public Text txt_respawnCd;
	public Text txt_hp;
	public Text txt_roundTime;
	public Text txt_playerKills;
	public Text txt_playerDeaths;
	public Text txt_playerMoneyAdd;

	public Text txt_roundResult;
	public Text txt_frags;
	public Text txt_deaths;

	public Image img_joystick;
	public Image img_joystickBack;

	public GameObject statisticPanel;

	public GameObject achievePanel;
	public Text txt_achieveName;
	public Text txt_achieveDesc;
	public Image img_achieve;

	//pause menu
	public GameObject pausePanel;
	public Button btn_restart;
	public Button btn_toShop;

	public Image img_loading;

	//hp bar
	public HpBar hpBarPrefab;
	public GameObject hpBarsParent;
	public Dictionary<uint, HpBar> hpBar = new Dictionary<uint, HpBar>(); 

	//describes of game
	public GameObject gameDescObj;

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}
		// The button images are read here, so btn_suicide and btn_acceleration must be assigned
		// before Awake runs.
		img_suicide = btn_suicide.GetComponent<Image> ();
		img_acceleration = btn_acceleration.GetComponent<Image> ();
	}

	void OnDestroy() {
		Instance = null;
	}

	public void AddNewHpBar(uint id) {
		GameObject hpbar = Instantiate (hpBarPrefab.gameObject);
		// The new bar starts inactive, and this method never activates it.
		hpbar.SetActive (false);
		hpbar.transform.SetParent (hpBarsParent.transform);
		HpBar hp = hpbar.GetComponent<HpBar> ();

		//adding
		if (hpBar.ContainsKey (id)) {
			if (hpBar [id] != null) {
				Destroy (hpBar [id].gameObject);
			}
			hpBar [id] = hp;
		} else {
			hpBar.Add (id, hp);
		}
	}

	public void ClearHpBarDictionary() {
		foreach(KeyValuePair<uint, HpBar> pair in hpBar) {
			if (pair.Value != null) {
				Destroy (pair.Value.gameObject);
			}
		}
		// Entries are removed after the loop, because changing a dictionary while it is being
		// enumerated throws.
		hpBar.Clear ();
	}

	public void EnablePlayerUI() {
		btn_suicide.gameObject.SetActive (true);
		btn_acceleration.gameObject.SetActive (true);

		img_joystick.enabled = true;
		img_joystickBack.enabled = true;
	}

	/// <summary>
	/// The buttons are deactivated, but the joystick only has its images disabled, so its objects
	/// stay active.
	/// </summary>
	public void DisablePlayerUI() {
		print ("disable player ui");
		btn_suicide.gameObject.SetActive (false);
		btn_acceleration.gameObject.SetActive (false);

		img_joystick.enabled = false;
		img_joystickBack.enabled = false;
	}

	public void EnableSpectatorUI () {
		txt_respawnCd.gameObject.SetActive (true);
	}

	public void DisableSpectatorUI () {
		txt_respawnCd.gameObject.SetActive (false);
	}

}
