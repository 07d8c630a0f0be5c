/*
 * Builds the achievements list UI through a static Instance. AddAchieve clones a prefab under a
 * group parent, fills in its name, description and icon, and tints its background by opened state.
 * ClearAchievs destroys every clone so that a refill starts from an empty list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIAchievements : MonoBehaviour {

	public static UIAchievements Instance;
	public GameObject achievePref;
	public GameObject groupParent;

	public Sprite img_opened;
	public Sprite img_closed;

	public Color col_opened;
	public Color col_closed;

	public GameObject achievePanel;
	public Text txt_achieveName;
	public Text txt_achieveDesc;
	public Image img_achieve;

	//list of spawned achievements
	public List<GameObject> achievsList = new List<GameObject>();


	/// <summary>
	/// Only the first instance registers itself; a later copy leaves Instance pointing at the
	/// first.
	/// </summary>
	void Awake() {
		if (Instance == null) {
			Instance = this;
		}
	}

	void OnDestroy() {
		Instance = null;
	}

	//call before refilling
	//destroys achievements gameobj and clear list
	public void ClearAchievs() {
		foreach (GameObject ach in achievsList) {
			Destroy (ach);
		}
		achievsList.Clear ();
	}

	public void AddAchieve(bool opened, Sprite sprite, string name, string desc) {
		//spawn achievement 
		GameObject achievement = Instantiate (achievePref);
		// SetParent keeps the world position by default, so scale is reset to one and local z to
		// zero to fit the parent layout.
		achievement.transform.SetParent (groupParent.transform);
		achievement.transform.localScale = Vector3.one;
		achievement.transform.localPosition = new Vector3 (achievement.transform.localPosition.x, achievement.transform.localPosition.y, 0);
		//save spawned pref to list
		achievsList.Add(achievement);
		//get required components
		Text txt_name = achievement.transform.FindChild ("txt_name").GetComponent<Text> ();
		Text txt_desc = achievement.transform.FindChild ("txt_desc").GetComponent<Text> ();
		Image img = achievement.transform.FindChild ("img").GetComponent<Image> ();
		//change texts
		txt_name.text = name;
		txt_desc.text = desc;
		//change image
		img.overrideSprite = sprite;

		Image back = achievement.GetComponent<Image> ();
		// Opened achievements get col_opened as their background colour and locked ones get
		// col_closed.
		if (opened) {
			back.color = col_opened;
		} else {
			back.color = col_closed;
		}
	}
}
