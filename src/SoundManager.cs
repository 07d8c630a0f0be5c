/*
 * Holds the game's sound clips and one looping AudioSource. On Awake it registers the first
 * instance, creates the source and fills the clip fields from the Resources folder named by
 * soundFolder. On Start it plays menu or game music, depending on the scene index. Other code
 * plays one-off sounds through the static PlayAtPoint, which does nothing until an instance
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    /// <summary>
    /// The music source; Awake creates it, so PlayClip and PlayLoop depend on Awake having run.
    /// </summary>
    public AudioSource audio { get; private set; }

    public string soundFolder = "Sound";

    public AudioClip sound_menu;
    public AudioClip sound_game;
    public AudioClip sound_click;
    public AudioClip sound_buyRobot;
    public AudioClip sound_buyResearch;
    public AudioClip sound_useRobot;
    public AudioClip sound_getAchieve;
    public AudioClip sound_win;
    public AudioClip sound_defeat;
    public AudioClip sound_draw;
    public AudioClip sound_getFlag;
    public AudioClip sound_returnFlag;
    public AudioClip sound_flagTakeAway;
    public AudioClip sound_suicide;
    public AudioClip sound_destroy;
    public AudioClip sound_move;
    public AudioClip sound_nearTarget;
    public AudioClip sound_acceleration;
    public AudioClip sound_doubleKill;
    public AudioClip sound_tripleKill;
    public AudioClip sound_ultraKill;
    public AudioClip sound_rampage;

    private static Dictionary<string, int> dict;

    void Awake()
    {
        if (Instance == null)
            Instance = this;

        // Loop and custom rolloff apply to this one source, which PlayLoop reuses for background
        // music.
        if (audio == null) audio = gameObject.AddComponent<AudioSource>();
        audio.loop = true;
        audio.rolloffMode = AudioRolloffMode.Custom;        //обработчик расстояния

        // This runs after the inspector has set the fields, so a matching resource clip replaces
        // the assigned one.
        LoadSounds();
    }

    void Start()
    {
        // Both branches make the music 2D and play it at half volume; any other scene gets no
        // music.
        if (ScenesManager.CurrentSceneIndex == ScenesManager.menuSceneIndex)
        {
            audio.spatialBlend = 0f;
            PlayLoop(sound_menu, 0.5f);
        }

        if (ScenesManager.CurrentSceneIndex == ScenesManager.gameSceneIndex)
        {
            audio.spatialBlend = 0f;
            PlayLoop(sound_game, 0.5f);
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    private void LoadSounds()       //инициализация звуков
    {
        // Loads every AudioClip under Resources/soundFolder. A clip is matched only by its exact
        // name, and unknown names are ignored.
        Object[] sounds = Resources.LoadAll(soundFolder, typeof(AudioClip));

        foreach (Object _clip in sounds)
        {
            AudioClip clip = (AudioClip)_clip;

            switch (clip.name)
            {
                case "Menu": sound_menu = clip;
                    break;
                case "Game": sound_game = clip;
                    break;
                case "Click": sound_click = clip;
                    break;
                case "BuyRobot": sound_buyRobot = clip;
                    break;
                case "BuyResearch": sound_buyResearch = clip;
                    break;
                case "UseRobot": sound_useRobot = clip;
                    break;
                case "GetAchieve": sound_getAchieve = clip;
                    break;
                case "Win": sound_win = clip;
                    break;
                case "Defeat": sound_defeat = clip;
                    break;
                case "Draw": sound_draw = clip;
                    break;
                case "GetFlag": sound_getFlag = clip;
                    break;
                case "ReturnFlag": sound_returnFlag = clip;
                    break;
                case "FlagTakeAway": sound_flagTakeAway = clip;
                    break;
                case "Suicide": sound_suicide = clip;
                    break;
                case "Destroy": sound_destroy = clip;
                    break;
                case "Move": sound_move = clip;
                    break;
                case "NearTarget": sound_nearTarget = clip;
                    break;
                case "Acceleration": sound_acceleration = clip;
                    break;
                // The resource clip must be named DuibleKill exactly for this field to load.
                case "DuibleKill": sound_doubleKill = clip;
                    break;
                case "TripleKill": sound_tripleKill = clip;
                    break;
                case "UltraKill": sound_ultraKill = clip;
                    break;
                case "Rampage": sound_rampage = clip;
                    break;
                default:
                    break;
            }
        }
    }

    public static void PlayAtPoint(Vector3 point, AudioClip clip, float volume = 1f)       //одиночный звук
    {
        // Nothing plays before a SoundManager has woken, or for a null clip, such as one whose
        // name was missing from the resources.
        if (Instance == null || clip == null) return;

        // PlayClipAtPoint plays from a temporary object at the point, separate from the music
        // source.
        AudioSource.PlayClipAtPoint(clip, point, volume);
    }

    public void PlayClip(AudioClip clip, float volume = 1f)
    {
        if (clip == null) return;

        // PlayOneShot layers the clip over whatever the source is playing without replacing it.
        audio.PlayOneShot(clip, volume);
    }

    public void PlayLoop(AudioClip clip, float volume = 1f)
    {
        if (clip == null) return;

        // Replaces the current clip and restarts playback from the beginning.
        audio.clip = clip;
        audio.volume = volume;
        audio.Play();
    }
}
