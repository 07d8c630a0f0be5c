/*
 * Drives the main-menu scene. On Start it loads saved player data and the last rewarded-ad time,
 * then opens whichever panel the static StartPanel names. It saves that time again on quit or
 * disable, pays a time-based reward after a rewarded video, and routes button actions to scene
 * loading, quitting and data reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
	/// <summary>
	/// Static, so the value outlives scene loads; it picks the panel that opens on the next Start.
	/// </summary>
	public static Panels StartPanel = Panels.Menu;

	public static Menu Instance;
	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void Start()
	{
		// Loading comes before the switch, so money, robots and reward timing are in place before
		// any panel shows them.
		PlayerData.LoadPlayerData();
		RewardController.LoadLastShowTime();
		
		switch (StartPanel)
		{
			case Panels.Menu:
				ReturnToMenu();
				break;
			case Panels.Shop:
				Shop.Instance.OpenShop();
				UIMenu.Instance.OpenShop();
				break;
			case Panels.Tutorial:
				UIMenu.Instance.OpenTutorial();
				break;
			case Panels.Achievements:
				UIMenu.Instance.OpenAchievements();
				break;
		}
	}

	private void OnApplicationQuit()
	{
		RewardController.SaveLastShowTime();
	}

	private void OnDisable()
	{
		RewardController.SaveLastShowTime();
	}

	public void ShowRewarded()
	{
		AdsManager.Instance.ShowRewardedVideo(AddReward);
	}

	void AddReward()
	{
		// Passing true records now as the last show time, so the next reward starts again from the
		// minimum.
		int money = RewardController.GetReward(true);
		PlayerData.AddMoney(money);
	}

	public void ResetPlayerData()
	{
		PlayerData.ClearData();
		PlayerData.SavePlayerData();
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	private void Update()
	{
		UIMenu.Instance.txt_money.text = PlayerData.Money.ToString();

		// R clears the in-memory data only; the stored prefs stay as they are until SavePlayerData
		// runs.
		if (Input.GetKeyUp(KeyCode.R))
		{
			PlayerData.ClearData();
		}
	}

	public void ReturnToMenu()
	{
		EventsContainer.CallReturnToMenu();
		SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_click);
	}

	public void StartGame()
	{
		ScenesManager.LoadSceneAsync(ScenesManager.gameSceneIndex);
		SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_click);
	}

	public void ExitGame()
	{
		Application.Quit();
	}
}
