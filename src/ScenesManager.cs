/*
 * Wraps Unity scene loading. An async load keeps its operation in static Checker and shows the
 * loading bar on the current instance, if there is one. Update then fills the bar image with the
 * load progress each frame. Only the first instance takes Instance, and only that instance clears
 * Instance and Checker when it is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScenesManager : MonoBehaviour
{
    public static ScenesManager Instance;
    /// <summary>
    /// This is static so the static load methods can set it. Only the registered instance's Update
    /// reads it to drive the bar.
    /// </summary>
    private static AsyncOperation Checker;

    public Image img_bar;

    public GameObject loadingBar;

    public static int menuSceneIndex = 0;
	public static int gameSceneIndex = 1;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

	private void OnDestroy()
	{
        if (Instance == this)
        {
            Instance = null;
            Checker = null;
        }
    }

	private void Update()
    {
        if (Checker != null)
        {
            // Progress runs from 0 to 1 and is copied straight into the image fill.
            img_bar.fillAmount = Checker.progress;
        }
    }

    static public int CurrentSceneIndex { get { return SceneManager.GetActiveScene().buildIndex; } }

    public static void LoadScene (string name)
    {
        SceneManager.LoadScene(name);
    }
	public static void LoadScene(int index)
	{
		SceneManager.LoadScene(index);
	}

    public static void LoadSceneAsync(string name)
    {
        Checker = SceneManager.LoadSceneAsync(name);
        if (Instance != null)
        {
            Instance.loadingBar.SetActive(true);
        }
    }
    public static void LoadSceneAsync(int index)
    {
        Checker = SceneManager.LoadSceneAsync(index);
        if (Instance != null)
        {
            Instance.loadingBar.SetActive(true);
        }
    }

}
