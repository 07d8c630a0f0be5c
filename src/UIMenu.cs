/*
 * Main-menu screen switcher reached through a static Instance. Each Open method and BackToMenu
 * activates one of the menu, shop, tutorial and achievements panels and deactivates the other
 * three. OpenAchievements hides the money panel and BackToMenu shows it again. OpenShop and
 * OpenTutorial leave the money panel in whatever state it is.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel identifiers numbered from 1.
/// </summary>
public enum Panels {
	Menu = 1,
	Shop = 2,
	Achievements = 3,
	Tutorial = 4,
}

public class UIMenu : MonoBehaviour {

	public static UIMenu Instance;

	public GameObject menuPanel;
	public GameObject shopPanel;
	public GameObject tutorialPanel;
	public GameObject achievementsPanel;

	public GameObject moneyPanel;
	public Image img_banner;
	public Image img_loading;
	public Text txt_money;

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}
	}

	void OnDestroy() {
		Instance = null;
	}
		
	public void OpenShop() {
		shopPanel.SetActive (true);
		menuPanel.SetActive (false);
		tutorialPanel.SetActive (false);
		achievementsPanel.SetActive (false);
	}

	public void OpenTutorial() {
		shopPanel.SetActive (false);
		menuPanel.SetActive (false);
		tutorialPanel.SetActive (true);
		achievementsPanel.SetActive (false);
	}

	public void OpenAchievements() {
		shopPanel.SetActive (false);
		menuPanel.SetActive (false);
		tutorialPanel.SetActive (false);
		achievementsPanel.SetActive (true);
		moneyPanel.SetActive (false);
	}

	/// <summary>
	/// This also restores the money panel that OpenAchievements hides.
	/// </summary>
	public void BackToMenu() {
		shopPanel.SetActive (false);
		menuPanel.SetActive (true);
		tutorialPanel.SetActive (false);
		achievementsPanel.SetActive (false);
		moneyPanel.SetActive (true);
	}
}
