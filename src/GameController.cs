/*
 * Runs one round of a team flag match and its HUD. Awake subscribes handlers to the static
 * EventsContainer events and caches the flag points. Start calls StartRound, which clears objects,
 * places flags, spawns the player and then the bots, and starts RoundTimer. The timer counts down
 * until time runs out or a flag delivery sets win; EndRound then freezes the robots, pays income
 * and saves PlayerData. Much of the state is static (playerRobot, members, win, round), so
 * OnDestroy unsubscribes and resets it before the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set only by the first controller to wake and cleared in OnDestroy, so a controller in a
    /// reloaded scene can claim it.
    /// </summary>
    public static GameController Instance;

    public Flag flagPrefab;
    public BombVisualSensor bombSensorPref;

    /// <summary>
    /// Round length in minutes; RoundTimer multiplies it by 60.
    /// </summary>
    public int roundTime = 5;
    /// <summary>
    /// Team size including the player: StartRound adds robotsCountPerTeam - 1 allied bots and
    /// robotsCountPerTeam enemy bots.
    /// </summary>
    public int robotsCountPerTeam = 5;
    /// <summary>
    /// CalculateIncome uses this both as the draw bonus and as the loss penalty.
    /// </summary>
    public const int rewardForVideo = 100;

    /// <summary>
    /// Static and not reset in OnDestroy, so it keeps counting across scene reloads and drives
    /// ShowIntersitial.
    /// </summary>
    public static int round = 0;
    public static int pointsTeamRed = 0;
    public static int pointsTeamBlue = 0;

    public static float screenHeight { get; private set; }
    public static float screenWidth { get; private set; }

    public GameObject[] coastPoints { get; private set; }
    public FlagPoint[] flagPoints { get; private set; }

    /// <summary>
    /// The robot the user controls; many handlers compare event objects against it by reference.
    /// </summary>
    public static Robot playerRobot;
    public static ObjectToRespawn playerToRespawn;
    public static bool endRound { get; private set; }
    public static Team playerTeam = Team.Team_blue;
    /// <summary>
    /// Copied into the player's robot at creation, so changing it later does not affect a robot
    /// already spawned.
    /// </summary>
    public static bool friendlyFire = false;

    public CamViewMode viewMode { get; private set; }
    /// <summary>
    /// Kill and death counts keyed by object Id, filled by CreatePlayer and CreateBot and cleared
    /// in OnDestroy.
    /// </summary>
    static Dictionary<uint, MemberStatistic> _members = new Dictionary<uint, MemberStatistic>();
    public static Dictionary<uint, MemberStatistic> members
    {
        get
        {
            return _members;
        }
    }

    /// <summary>
    /// Real-time timestamps of the player's kills, used to detect multi-kills.
    /// </summary>
    List<float> playerKillsTime = new List<float>();

    [SerializeField]
    int showIntersitialsPerRounds = 2;
    [SerializeField]
    int showDescTime = 5;
    [SerializeField]
    int showDescRounds = 5;

    /// <summary>
    /// Since members is keyed by Id, this finds the same entry as members[playerRobot.Id]. It
    /// returns null when the player is not registered, and callers read its fields directly.
    /// </summary>
    public MemberStatistic GetPlayerStatistic()
    {
        var playerStats = (from I in members
                           where I.Value.Member.Id == playerRobot.Id
                           select I.Value).FirstOrDefault();
        return playerStats;
    }

    /// <summary>
    /// A win for the player's team gives 300, a win by the other team costs rewardForVideo, and no
    /// winner gives rewardForVideo; each kill adds 20. So a win with 3 kills yields 360, a draw
    /// with 2 kills 140, and a defeat with no kills -100.
    /// </summary>
    public int CalculateIncome()
    {
        int income = 0;
        if (win)
        {
            if (winner == playerRobot.ObjectTeam)
            {
                income += 300;
            }
            else
            {
                income -= rewardForVideo;
            }
        }
        else
        {
            income += rewardForVideo;
        }

        if (members.ContainsKey(playerRobot.Id))
        {
            income += members[playerRobot.Id].kills * 20;
        }
        return income;
    }

    /// <summary>
    /// With the default of 2 this is true on rounds 2, 4, 6 and false on odd rounds.
    /// </summary>
    public bool ShowIntersitial()
    {
        return round % showIntersitialsPerRounds == 0;
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Every wake-up resets the team to blue, so SelectTeam only takes effect if it runs after
        // this and before StartRound creates the player.
        playerTeam = Team.Team_blue;

        // Each subscription has a matching removal in OnDestroy; otherwise the static events would
        // keep calling a destroyed controller.
        EventsContainer.OnEnableObject += CheckEnabledObject;
        EventsContainer.OnDisableObject += CheckRemovedObject;
        EventsContainer.OnAddObjectToRespawn += CheckAddedToRespawnObject;

        EventsContainer.OnKillObject += CheckKillObjectEvent;
        EventsContainer.OnSetFlagToFlagPoint += CheckSetFlagEvent;
        EventsContainer.OnSuicide += CheckSuicideEvent;
        EventsContainer.OnAcceleration += CheckAccelerationEvent;
        EventsContainer.OnPickUpFlag += CheckPickUpFlagEvent;
        EventsContainer.OnGetAchieve += CheckGetAchieveEvent;

        // Both lookups run once, so CreateFlags only sees flag points present at wake-up.
        coastPoints = GameObject.FindGameObjectsWithTag("CoastPoint");
        flagPoints = FindObjectsOfType<FlagPoint>();

        screenHeight = Screen.height;
        screenWidth = Screen.width;
    }

    void Start()
    {
        RewardController.LoadLastShowTime();
        StartRound();
    }

    void OnDestroy()
    {
        EventsContainer.OnEnableObject -= CheckEnabledObject;
        EventsContainer.OnDisableObject -= CheckRemovedObject;
        EventsContainer.OnAddObjectToRespawn -= CheckAddedToRespawnObject;

        EventsContainer.OnKillObject -= CheckKillObjectEvent;
        EventsContainer.OnSetFlagToFlagPoint -= CheckSetFlagEvent;
        EventsContainer.OnSuicide -= CheckSuicideEvent;
        EventsContainer.OnAcceleration -= CheckAccelerationEvent;
        EventsContainer.OnPickUpFlag -= CheckPickUpFlagEvent;
        EventsContainer.OnGetAchieve -= CheckGetAchieveEvent;

        // RoundTimer stops as soon as win is true, so a stale true from the previous scene would
        // end the next round at once.
        Instance = null;
        playerRobot = null;
        members.Clear();
        win = false;
    }

    void OnApplicationQuit()
    {
        RewardController.SaveLastShowTime();
    }

    /// <summary>
    /// Unity disables the controller before destroying it on a scene change, so the save also
    /// happens when the application keeps running.
    /// </summary>
    void OnDisable()
    {
        RewardController.SaveLastShowTime();
    }

    void Update()
    {
        UpdatePlayerUI();



        // S slows the whole game to a tenth of normal speed and N restores it; this includes the
        // deltaTime-driven round timer.
        if (Input.GetKeyDown(KeyCode.S))
        {
            Time.timeScale = 0.1f;
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            Time.timeScale = 1f;
        }
    }

    public void Pause()
    {
        // A zero time scale also freezes RoundTimer and the other coroutines, since they count
        // down with Time.deltaTime.
        Time.timeScale = 0;
        UIGame.Instance.DisablePlayerUI();
        UIGame.Instance.pausePanel.SetActive(true);
    }

    public void ReturnToGame()
    {
        UIGame.Instance.pausePanel.SetActive(false);
        // While the player's robot is disabled, the spectator UI set by CheckRemovedObject stays
        // in place.
        if (playerRobot.gameObject.activeSelf)
        {
            UIGame.Instance.EnablePlayerUI();
        }
        Time.timeScale = 1;
    }

    static Team winner;
    static bool win = false;
    /// <summary>
    /// RoundTimer checks win each frame and calls EndRound once it is set.
    /// </summary>
    public void Win(Team team)
    {
        winner = team;
        win = true;
    }

    public void SetViewMode(CamViewMode mode)
    {
        viewMode = mode;
    }

    public void EnableFriendlyFire()
    {
        friendlyFire = true;
    }

    public void DisableFriendlyFire()
    {
        friendlyFire = false;
    }

    public void EnableGameDesc()
    {
        UIGame.Instance.gameDescObj.SetActive(true);
        // ShowDescTimer hides the description again after showDescTime seconds.
        StartCoroutine(ShowDescTimer());
    }

    public void DisableGameDesc()
    {
        UIGame.Instance.gameDescObj.SetActive(false);
    }

    public void SelectTeam(Team team)
    {
        playerTeam = team;
    }

    public void CheckGetAchieveEvent()
    {
        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_getAchieve, 1f);
    }

    /// <summary>
    /// Sounds follow the player's side. An enemy taking the player's team flag plays
    /// sound_flagTakeAway, and a player-team robot taking an enemy flag plays sound_getFlag; other
    /// pickups stay silent.
    /// </summary>
    public void CheckPickUpFlagEvent(ObjectBase obj, Flag flag)
    {
        if (flag.ObjectTeam == playerRobot.ObjectTeam)
        {
            if (obj.ObjectTeam != playerRobot.ObjectTeam)
            {
                SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_flagTakeAway, 1f);
            }
        }
        else
        {
            if (obj.ObjectTeam == playerRobot.ObjectTeam)
            {
                SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_getFlag, 1f);
            }
        }
    }

    public void CheckSuicideEvent(ObjectBase obj)
    {
        Vector3 pos = obj.transform.position;
        // The camera is attached to the player's robot, so the player's own sound plays just above
        // the camera instead.
        if (obj == playerRobot)
        {
            pos = Camera.main.transform.position + (Vector3.up * 1.5f);
        }
        SoundManager.PlayAtPoint(pos, SoundManager.Instance.sound_suicide, 1f);
    }

    public void CheckAccelerationEvent(ObjectBase obj)
    {
        Vector3 pos = obj.transform.position;
        if (obj == playerRobot)
        {
            pos = Camera.main.transform.position;
        }
        SoundManager.PlayAtPoint(pos, SoundManager.Instance.sound_acceleration, 1f);
    }

    public void CheckKillObjectEvent(ObjectBase killer, ObjectBase victim)
    {
        Vector3 posKiller = killer.transform.position;
        Vector3 posVictim = victim.transform.position;
        if (killer == playerRobot)
        {
            posKiller = Camera.main.transform.position + (Vector3.up * 1.5f);
        }
        if (victim == playerRobot)
        {
            posVictim = Camera.main.transform.position + (Vector3.up * 1.5f);
        }        

        // Only registered members are counted; a killer or victim with no entry leaves the
        // statistics unchanged.
        if (members.ContainsKey(killer.Id))
        {
            members[killer.Id].kills++;
        }
        if (members.ContainsKey(victim.Id))
        {
            members[victim.Id].deaths++;
        }
        
        // The HUD always shows the player's totals, whoever took part in this kill.
        MemberStatistic statistic = GetPlayerStatistic();
        UIGame.Instance.txt_frags.text = statistic.kills.ToString();
        UIGame.Instance.txt_deaths.text = statistic.deaths.ToString();

        #region multikill
        // Earlier player kills within one second of real time are counted, so time scale has no
        // effect. Kills at 10.0 and 10.5 followed by one at 10.8 give killsCount 3 and
        // CallMultiKill(killer, 3); the very first kill is only recorded.
        if (killer == playerRobot)
        {
            if(playerKillsTime.Count == 0)
            {
                playerKillsTime.Add(Time.realtimeSinceStartup);
            }
            else
            {
                int killsCount = 1;
                foreach (var time in playerKillsTime)
                {
                    float timeDelta = Time.realtimeSinceStartup - time;
                    if (timeDelta <= 1f)
                    {
                        killsCount++;
                    }
                }
                playerKillsTime.Add(Time.realtimeSinceStartup);
                if (killsCount > 1)
                {
                    EventsContainer.CallMultiKill(killer, killsCount);
                }
            }
        }
        #endregion
    }

    public void CheckSetFlagEvent(FlagPoint flagPoint, ObjectBase owner)
    {
        // A point holding a flag of another team means that flag was delivered, so the point's
        // team wins. CreateFlags gives each flag its point's team, so setup placements land in
        // flag and do not trigger this.
        if (flagPoint.flagEnemy != null)
        {
            Win(flagPoint.ObjectTeam);
        }

        // Setup placements pass a null owner, so only deliveries by the player's robot add to the
        // saved flag count.
        if (owner != null && owner == playerRobot)
        {
            PlayerData.AddFlag();
            PlayerData.SavePlayerData();
        }
    }

    public void CheckEnabledObject(ObjectBase obj)
    {
        // When the player's robot becomes active again, the camera returns to it and the HUD
        // leaves spectator mode.
        if (obj == playerRobot)
        {
            SetViewMode(CamViewMode.Object);
            AttachCameraToObject(obj.gameObject);
            UIGame.Instance.DisableSpectatorUI();
            UIGame.Instance.EnablePlayerUI();
        }
    }

    public void AttachBombSensorToRobot(Robot robot)
    {
        GameObject bombSensorGo = Instantiate(bombSensorPref.gameObject);
        BombVisualSensor bs = bombSensorGo.GetComponent<BombVisualSensor>();
        bombSensorGo.transform.SetParent(robot.transform);
        // The sensor's own position field serves as its offset from the robot.
        bombSensorGo.transform.localPosition = bs.position;
        bs.owner = robot;
    }

    public void CheckAddedToRespawnObject(ObjectToRespawn toResp)
    {
        if (toResp.Obj == playerRobot)
        {
            playerToRespawn = toResp;
        }
    }

    public void UpdatePlayerUI()
    {
        // Runs every frame from Update, so it has to cope with the time before CreatePlayer and
        // with scenes without UIGame.
        if (playerRobot == null || UIGame.Instance == null)
        {
            return;
        }

        // The fill is the fraction of the cooldown already recovered: SuicideCD 10 with
        // curSuicideCD 4 targets 0.6, and the Lerp eases the image toward it instead of jumping.
        float suicideCd = 1 - playerRobot.curSuicideCD / playerRobot.SuicideCD;
        float accelerationCd = 1 - playerRobot.curAccelerationCD / playerRobot.AccelerationCD;

        UIGame.Instance.img_suicide.fillAmount = Mathf.Lerp(UIGame.Instance.img_suicide.fillAmount, suicideCd, Time.deltaTime * 8);
        UIGame.Instance.img_acceleration.fillAmount = Mathf.Lerp(UIGame.Instance.img_acceleration.fillAmount, accelerationCd, Time.deltaTime * 8);

        // Remaining cooldowns are shown in truncated whole seconds and cleared once they reach
        // zero.
        if (playerRobot.curAccelerationCD > 0)
        {
            UIGame.Instance.txt_accelCd.text = ((int)playerRobot.curAccelerationCD).ToString();
        }
        else
        {
            UIGame.Instance.txt_accelCd.text = string.Empty;
        }

        if (playerRobot.curSuicideCD > 0)
        {
            UIGame.Instance.txt_suicideCd.text = ((int)playerRobot.curSuicideCD).ToString();
        }
        else
        {
            UIGame.Instance.txt_suicideCd.text = string.Empty;
        }

        if (playerToRespawn != null)
        {
            UIGame.Instance.txt_respawnCd.text = "Respawn in:\n" + ((int)playerToRespawn.TimeLeft).ToString();
        }

        foreach (var item in UIGame.Instance.hpBar)
        {
            // Each visible bar follows its object on screen, 2.1 units above it in world space;
            // ids no longer in ObjectController.Objects are skipped.
            if (item.Value.gameObject.activeSelf)
            {
                if (!ObjectController.Objects.ContainsKey(item.Key))
                {
                    continue;
                }
                Robot robot = ObjectController.Objects[item.Key] as Robot;
                HpBar hpBar = item.Value;

                hpBar.rect.position = Camera.main.WorldToScreenPoint(ObjectController.Objects[item.Key].transform.position + Vector3.up * 2.1f);
                hpBar.img.fillAmount = robot.hitPointsLeft / robot.HitPoints;
            }
        }
    }

    public void StartRound()
    {
        // Objects from the previous round are removed first. The player is created before any bot
        // because CreateBot reads playerRobot's team to pick each bot's side and light colour.
        ObjectController.DestroyAll();
        UIGame.Instance.txt_frags.text = "0";
        UIGame.Instance.txt_deaths.text = "0";
        CreateFlags();

        // Create player
        CreatePlayer(playerTeam);

        round++;
        PlayerData.AddRounds(1);
        // AddRounds runs first, so the check already counts this round.
        if (PlayerData.Rounds < showDescRounds)
        {
            EnableGameDesc();
        }

        endRound = false;

        // The player fills the last slot, so with 5 per team n runs from 0 to 3 and four bots join
        // the player.
        for (int i = robotsCountPerTeam - 1, n = 0; n < i; n++)
        {
            // Models are picked at random from RobotsList.list, which must not be empty.
            int robotIndex = UnityEngine.Random.Range(0, RobotsList.list.Count);
            Robot robotPref = RobotsList.list[robotIndex];
            // Create bots
            CreateBot(robotPref, playerTeam);
        }

        Team enemyTeam;
        if (playerTeam == Team.Team_blue)
        {
            enemyTeam = Team.Team_red;
        }
        else
        {
            enemyTeam = Team.Team_blue;
        }

        for (int i = 0; i < robotsCountPerTeam; i++)
        {
            int robotIndex = UnityEngine.Random.Range(0, RobotsList.list.Count);
            Robot robotPref = RobotsList.list[robotIndex];
            // Create enemy bots
            CreateBot(robotPref, enemyTeam);
        }
        // The player's bomb sensor, attached in CreatePlayer, gets every registered member, the
        // player included; existing Ids are skipped to avoid a duplicate-key exception.
        BombVisualSensor bs = playerRobot.GetComponentInChildren<BombVisualSensor>();
        foreach (var item in members)
        {
            if (!bs.objectsToTestDistance.ContainsKey(item.Value.Member.Id))
            {
                bs.objectsToTestDistance.Add(item.Value.Member.Id, item.Value.Member);
            }
        }

        // Started last, once all participants exist.
        StartCoroutine(RoundTimer());
    }

    public void EndRound()
    {
        UIGame.Instance.DisablePlayerUI();
        endRound = true;

        foreach (var member in members)
        {
            // The exact-type comparison means subclasses of Robot are not frozen here.
            if (member.Value.Member.GetType() == typeof(Robot))
            {
                Robot robot = (Robot)member.Value.Member;
                robot.Movement.DisableMove();
                robot.Stay();
                if (robot.control == ControlType.AI)
                {
                    AI ai = robot.GetComponent<AI>();
                    ai.DisableAI();
                }
            }
        }

        // Computed from win and winner as Win left them; the same value is later added to the
        // player's money.
        int income = CalculateIncome();

        MemberStatistic statistic = GetPlayerStatistic();
        UIGame.Instance.txt_playerKills.text = "Kills: " + statistic.kills;
        UIGame.Instance.txt_playerDeaths.text = "Deaths: " + statistic.deaths;
        UIGame.Instance.txt_playerMoneyAdd.text = "Money: " + income;
        if (win)
        {
            if (winner == playerRobot.ObjectTeam)
            {
                UIGame.Instance.txt_roundResult.text = "WIN!";
                UIGame.Instance.txt_roundResult.color = Color.green;
                SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_win, 1f);
                PlayerData.AddWins(1);
            }
            else
            {
                UIGame.Instance.txt_roundResult.text = "DEFEAT!";
                UIGame.Instance.txt_roundResult.color = Color.red;
                SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_defeat, 1f);
            }
        }
        else
        {
            UIGame.Instance.txt_roundResult.text = "DRAW";
            UIGame.Instance.txt_roundResult.color = Color.blue;
            SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_draw, 1f);
        }
        // The restart and shop buttons stay disabled until RestartDelayTimer re-enables them after
        // one second of scaled time.
        UIGame.Instance.btn_restart.interactable = false;
        UIGame.Instance.btn_toShop.interactable = false;
        UIGame.Instance.statisticPanel.SetActive(true);

        if (ShowIntersitial())
        {
            StartCoroutine(ShowIntersitialDelayTimer());
        }
        StartCoroutine(RestartDelayTimer());

        // Rewards are added and saved only after the results panel is set up.
        PlayerData.AddMoney(income);
        PlayerData.AddKills(statistic.kills);

        PlayerData.SavePlayerData();
    }

    public void GoToShop()
    {
        Menu.StartPanel = Panels.Shop;
        ScenesManager.LoadSceneAsync(ScenesManager.menuSceneIndex);
    }

    public void RestartGameTEST()
    {
        ScenesManager.LoadSceneAsync(ScenesManager.gameSceneIndex);
    }

    public void ToMenuTEST()
    {
        // ReturnToGame restores a time scale of 1 in case the game was paused when leaving.
        ReturnToGame();
        UIGame.Instance.DisablePlayerUI();
        Menu.StartPanel = Panels.Menu;
        ScenesManager.LoadSceneAsync(ScenesManager.menuSceneIndex);
    }

    public void CheckRemovedObject(ObjectBase obj)
    {
        // When the player's robot is disabled the HUD switches to spectator mode;
        // CheckEnabledObject reverses this.
        if (obj == playerRobot)
        {
            UIGame.Instance.DisablePlayerUI();
            UIGame.Instance.EnableSpectatorUI();
        }
    }

    public void AttachUIToPlayer()
    {
        if (playerRobot == null && UIGame.Instance == null)
        {
            return;
        }

        // The lambdas read the static playerRobot when clicked, so they act on whichever robot is
        // the player at that moment.
        UIGame.Instance.btn_acceleration.onClick.AddListener(() =>
        {
            playerRobot.Acceleration();
        });

        UIGame.Instance.btn_suicide.onClick.AddListener(() =>
        {
            playerRobot.Suicide();
        });
    }

    public void AttachCameraToObject(GameObject obj)
    {
        // The world position and rotation of the object named CamObjectModePoint are applied as
        // the camera's local position and rotation relative to obj.
        Transform posBehind = GameObject.Find("CamObjectModePoint").transform;
        Camera.main.transform.SetParent(obj.transform);
        Camera.main.transform.localPosition = posBehind.position;
        Camera.main.transform.localRotation = posBehind.rotation;
    }

    public void CreateFlags()
    {
        // Create Flags
        foreach (var fp in flagPoints)
        {
            // Each flag takes its point's team, so AddFlag puts it in the own-team slot; the null
            // owner marks a setup placement.
            GameObject flagObj = Instantiate(flagPrefab.gameObject);
            Flag flag = flagObj.GetComponent<Flag>();
            flag.ObjectTeam = fp.ObjectTeam;
            fp.AddFlag(flag, null);
            EventsContainer.CallCreateObject(flag);
            EventsContainer.CallCreateObject(fp);
        }
    }

    public void CreatePlayer(Team team)
    {
        // A previous player robot is destroyed before a new one is made.
        if (playerRobot != null)
        {
            ObjectController.DestroyObject(playerRobot);
        }
        SpawnPoint point = Spawner.GetRandomSpawnPointFromTeam(team);
        Spawner.Instance.SetPointIsTemporalyBusy(point);
        Robot robot = (Robot)ObjectController.CreateObject(PlayerData.SelectedRobot, point.transform.position, point.transform.rotation);
        robot.SetControlType(ControlType.Player);
        robot.SetObjectSide(ObjectSide.Friend);
        robot.ObjectTeam = team;
        robot.friendlyFire = friendlyFire;
        playerRobot = robot;

        // The robot must have a Light among its children; the player's light is switched off,
        // while bots recolour theirs by side.
        Light light = robot.GetComponentInChildren<Light>();       

        light.gameObject.SetActive(false);

        AttachCameraToObject(robot.gameObject);
        AttachBombSensorToRobot(robot);
        AttachUIToPlayer();
        UIGame.Instance.DisableSpectatorUI();
        UIGame.Instance.EnablePlayerUI();

        if (MoveController.Instance != null)
        {
            MoveController.Instance.Target = robot;
        }

        EventsContainer.CallCreateObject(robot);

        // Only new Ids are added, so members never gets a duplicate key.
        if (!members.ContainsKey(robot.Id))
        {
            members.Add(robot.Id, new MemberStatistic(robot));
        }

        UIGame.Instance.AddNewHpBar(robot.Id);
    }

    public void CreateBot(Robot robotPref, Team team)
    {
        // Bots need playerRobot to choose Friend or Enemy, so calling this before CreatePlayer
        // only prints an error.
        if (playerRobot == null)
        {
            print("error create bot. need create player before");
            return;
        }

        SpawnPoint point = Spawner.GetRandomSpawnPointFromTeam(team);
        Spawner.Instance.SetPointIsTemporalyBusy(point);
        Robot robot = (Robot)ObjectController.CreateObject(robotPref, point.transform.position, point.transform.rotation);
        robot.SetControlType(ControlType.AI);
        robot.ObjectTeam = team;
        
        Light light = robot.GetComponentInChildren<Light>();
        if (team == playerRobot.ObjectTeam)
        {
            robot.SetObjectSide(ObjectSide.Friend);
            light.color = Color.cyan;
        }
        else
        {
            robot.SetObjectSide(ObjectSide.Enemy);
            light.color = Color.red;
        }

        // EndRound later disables this AI component.
        robot.gameObject.AddComponent<AI>();
        EventsContainer.CallCreateObject(robot);

        if (!members.ContainsKey(robot.Id))
        {
            members.Add(robot.Id, new MemberStatistic(robot));
        }

        UIGame.Instance.AddNewHpBar(robot.Id);
    }

    IEnumerator RoundTimer()
    {
        // Counts whole seconds of scaled time, so with roundTime 5 the text shows "5:00" and then
        // "4:59" one second later. The loop also exits as soon as win becomes true.
        float time = roundTime * 60;
        float second = 0;
        while (time > 0 && !win)
        {
            if (second <= 0)
            {
                second = 1;
                string timerText = string.Format("{0}:{1:00}", (int)time / 60, time % 60);
                UIGame.Instance.txt_roundTime.text = timerText;
                time--;
            }
            second -= Time.deltaTime;
            yield return null;
        }

        EndRound();
        yield return null;
    }

    IEnumerator ShowIntersitialDelayTimer()
    {
        // Waits one second of scaled time before showing the video ad.
        float time = 1;
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        AdsManager.Instance.ShowVideo();
        yield return null;
    }

    IEnumerator ShowDescTimer()
    {
        float time = showDescTime;
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        DisableGameDesc();
    }

    IEnumerator RestartDelayTimer()
    {
        float time = 1;
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        UIGame.Instance.btn_restart.interactable = true;
        UIGame.Instance.btn_toShop.interactable = true;
        yield return null;
    }
}
