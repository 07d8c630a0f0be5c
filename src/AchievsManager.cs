/*
 * Keeps a shared catalogue of achievements and shows the unlock popup. The first manager to wake
 * becomes Instance and fills the static dictionary with copies of every Achievement prefab in its
 * Resources folder, keyed by prefab ID. That same instance clears the dictionary when it is
 * destroyed. Achievement scripts call ShowNewAchieve on unlock, which fills whichever UI panel
 * exists and hides it once its animation ends. UpdateAchievsUI rebuilds the achievements screen
 * list from the player's unlocked IDs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AchievsManager : MonoBehaviour
{
    public static AchievsManager Instance;

	/// <summary>
	/// Path under a Resources folder that LoadData loads Achievement prefabs from.
	/// </summary>
	[SerializeField]
	private string prefsFolder = "Achievs";

    /// <summary>
    /// The dictionary is static and shared. It is cleared on load and on destroy of the Instance.
    /// </summary>
    private static Dictionary<int, Achievement> _achievs = new Dictionary<int, Achievement>();
    private GameObject _achieveObj;

    public static Dictionary<int, Achievement> Achievs
    {
        get
        {
            return _achievs;
        }

        private set
        {
            _achievs = value;
        }
    }

    private void Awake()
    {
        // A second manager neither replaces Instance nor reloads the shared dictionary.
        if (Instance == null)
	    {
	        Instance = this;

	        LoadData();
	    }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            AchievsManager.Achievs.Clear();

            Instance = null;
        }
    }

	private void LoadData()
	{
        AchievsManager.Achievs.Clear();

		Object[] loadedTypes = Resources.LoadAll(prefsFolder, typeof(Achievement));
		foreach (Object o in loadedTypes) 
		{
            var achieve = (Achievement)o;
            // Copies are parented under this manager, so they live and die with it. Dictionary.Add
            // throws if two prefabs share a prefab ID.
            var copyObj = Instantiate(achieve.gameObject);

            // Renaming the copy makes its GameObject name equal its Name, which UpdateAchievsUI
            // later passes as curAchieve.name.
            copyObj.name = achieve.Name;

            copyObj.transform.SetParent(transform);

            var achieveCopy = copyObj.GetComponent<Achievement>();

            AchievsManager.Achievs.Add(achieveCopy.prefabID, achieveCopy);
        }
    }

    public void ShowNewAchieve(Achievement achieve)
    {
        // Any panel still showing from an earlier unlock is hidden first, so only the latest
        // achievement is displayed.
        if (_achieveObj != null)
        {
            _achieveObj.SetActive(false);
        }

        // The in-game UI takes priority, and the achievements screen is used only when no UIGame
        // instance exists.
        if (UIGame.Instance != null)
        {
            UIGame.Instance.txt_achieveName.text = achieve.Name;
            UIGame.Instance.txt_achieveDesc.text = achieve.Desc;
            UIGame.Instance.img_achieve.overrideSprite = achieve.sprite;

            _achieveObj = UIGame.Instance.achievePanel;
            _achieveObj.SetActive(true);
        }
        
        else if (UIAchievements.Instance != null)
        {
            UIAchievements.Instance.txt_achieveName.text = achieve.Name;
            UIAchievements.Instance.txt_achieveDesc.text = achieve.Desc;
            UIAchievements.Instance.img_achieve.overrideSprite = achieve.sprite;

            _achieveObj = UIAchievements.Instance.achievePanel;
            _achieveObj.SetActive(true);
        }

        // The panel is hidden after its Animation stops playing; with no UI there is no panel.
        if (_achieveObj != null)
        {
            StartCoroutine(AchieveShowTimer(_achieveObj));
        }
    }

    public void UpdateAchievsUI()
    {
        if (UIAchievements.Instance == null)
        {
            return;
        }

        UIAchievements.Instance.ClearAchievs();
        
        //сортировка по prefabId
        var sortedDict = Achievs.OrderBy(pair => pair.Key);

        foreach (var dictPair in sortedDict)
        {
            bool unlocked = true;

            var curAchieve = dictPair.Value;

            if (PlayerData.Achievements.ContainsKey(dictPair.Key))
            {
                UIAchievements.Instance.AddAchieve(unlocked, curAchieve.sprite, curAchieve.name, 
                    curAchieve.Desc);
            }
        }
    }

    private IEnumerator AchieveShowTimer(GameObject obj)
    {
        var anim = obj.GetComponent<Animation>();
        while(anim.isPlaying)
        {
            yield return null;
        }

        obj.SetActive(false);

        yield return null;
    }
}
