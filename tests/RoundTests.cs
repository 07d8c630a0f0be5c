/*
 * Plays whole rounds of the game scene through a scripted driver that taps buttons, moves the
 * stick, presses keys, waits game time and places robots. Each test then checks the screen text,
 * the sound and ad log in Output, and the state of robots, flags, GameController members and
 * PlayerData. Tests that need a preset stored counter write it to PlayerPrefs and call Restart
 * before the round starts, so the value is loaded. Several tests wait 5 seconds before tapping
 * btn_suicide, because a tap right after the start leaves the player alive. Capture is shared by
 * several tests to win or lose a round.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 14 to 30 of shared/JOBS.md, the game scene, each played through the start.
/// </summary>
public class RoundTests : Play
{
    /// <summary>
    /// The robot takes the enemy flag from its point and brings it to its own point.
    /// </summary>
    void Capture(Robot robot)
    {
        // own is the z of the robot's home flag point, -30 for blue and 30 for red as the first
        // test asserts, so -own is the enemy point. For a red robot, own is 30: it is placed at z
        // -30 on the blue flag, then at 30.
        float own = robot.ObjectTeam == Team.Team_blue ? -30 : 30;
        Place(robot, 0, -own);
        // The short wait gives the game time to register the pickup before the robot is moved
        // home.
        Run("wait 0.1");
        Place(robot, 0, own);
        Run("wait 0.1");
    }

    [Fact]
    public void ARoundStartsWithBothFlagsThePlayerAndNineBots()
    {
        Run("tap StartGame", "wait 0.5");
        var screen = Screen();

        Assert.Contains("flag Team_blue at (0.0, 0.0, -30.0) on the Team_blue flag point", screen);
        Assert.Contains("flag Team_red at (0.0, 0.0, 30.0) on the Team_red flag point", screen);
        Assert.Contains("txt_roundTime: 5:00", screen);
        Assert.Contains("txt_gameDesc: ", screen);
        Assert.Contains("[btn_suicide]", screen);
        Assert.Equal("Rover", Player.Name);
        // The player spawns on the blue side at z -22.
        Assert.Equal(-22f, Player.transform.position.z);
        // Both teams count 5 members; blue's 5 include the player, which makes the nine bots.
        Assert.Equal(5, GameController.members.Values.Count(m => m.Member.ObjectTeam == Team.Team_blue));
        Assert.Equal(5, GameController.members.Values.Count(m => m.Member.ObjectTeam == Team.Team_red));
        // The main camera is parented to the player's transform.
        Assert.Same(Player.transform, Camera.main.transform.parent);
    }

    [Fact]
    public void TheStickDrivesForwardBackAtHalfSpeedAndTurns()
    {
        var player = StartRound();

        Run("stick 1 0", "wait 1", "stick 0 0");
        // forward is the z gained, measured from -45.
        float forward = player.transform.position.z + 45;
        Run("stick -1 0", "wait 1", "stick 0 0");
        // Subtracting forward leaves only the z change made while reversing.
        float back = player.transform.position.z + 45 - forward;
        Run("stick 0 1", "wait 1", "stick 0 0");

        // The expected 31 * 4 / 30, about 4.133 units, is speed 4 over 31/30 of a second. The turn
        // below uses 25 degrees per second over the same time, about 25.83 degrees.
        Assert.Equal(31 * 4 / 30f, forward, 3);
        // Reversing covers half the distance in the other direction, so back is -forward / 2.
        Assert.Equal(-forward / 2, back, 3);
        Assert.Equal(31 * 25 / 30f, player.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void AccelerationBoostsForItsTimeThenCoolsDown()
    {
        var player = StartRound();

        Run("tap btn_acceleration");
        // The boost multiplies the base speed of 4 by 1.5, giving 6.
        Assert.Equal(4 * 1.5f, player.MoveSpeed);
        Run("wait 6.1");
        Assert.Equal(4f, player.MoveSpeed);
        // After 6.1 s the boost is over and the cooldown text reads 33.
        Assert.Equal("33", UIGame.Instance.txt_accelCd.text);

        Run("tap btn_acceleration");

        // A tap during the cooldown starts no boost and leaves the cooldown between 33 and 34.
        Assert.False(player.acceleration);
        Assert.InRange(player.curAccelerationCD, 33f, 34f);
    }

    [Fact]
    public void TheBombHurtsEnemiesByDistanceAndSparesTeammates()
    {
        var player = StartRound();
        Run("tap btn_suicide");
        // A tap right at the start does not blow the player up.
        Assert.True(player.gameObject.activeSelf);

        Run("wait 5");
        Robot far = Bot(Team.Team_red), near = Bot(Team.Team_red, 1), mate = Bot(Team.Team_blue);
        Robot outside = Bot(Team.Team_red, 2);
        Place(far, -40, -30);
        Place(near, -37, -45);
        Place(mate, -40, -42);
        Place(outside, -62.8f, -45);
        far.gameObject.AddComponent<SphereCollider>();
        Run("tap btn_suicide");

        // far is expected to lose 300 scaled by 7/11, which truncates to 190. near loses the full
        // 300. The teammate and the robot at x -62.8 lose nothing.
        Assert.Equal(far.HitPoints - (int)(300 * 7 / 11f), far.hitPointsLeft);
        Assert.Equal(near.HitPoints - 300, near.hitPointsLeft);
        Assert.Equal(mate.HitPoints, mate.hitPointsLeft);
        Assert.Equal(outside.HitPoints, outside.hitPointsLeft);
        Assert.False(player.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("CrashedModel(Clone)"));
        Assert.Contains("txt_respawnCd: Respawn in: ", Screen());
    }

    [Fact]
    public void KillsAndDeathsAreCountedAndADoubleKillIsAMultiKill()
    {
        // A stored count of 9 kills is loaded by Restart, so the two kills of this round add to
        // it.
        PlayerPrefs.SetInt("Kills", 9);
        Restart();
        var player = StartRound();
        Run("wait 5");
        Robot a = Bot(Team.Team_red), b = Bot(Team.Team_red, 1);
        Place(a, -38, -45);
        Place(b, -42, -45);
        // At 300 hit points, both enemies fall to the full 300 damage they take this close to the
        // blast.
        a.hitPointsLeft = b.hitPointsLeft = 300;

        Run("tap btn_suicide");

        // txt_frags counts only this round's kills, not the stored 9.
        Assert.Equal("2", UIGame.Instance.txt_frags.text);
        Assert.Equal(2, GameController.members[player.Id].kills);
        Assert.Equal(1, GameController.members[a.Id].deaths);
        Assert.True(PlayerData.Achievements.ContainsKey(6));
        Assert.True(PlayerData.Achievements.ContainsKey(4));
        Assert.Contains("sound: GetAchieve", Output);
    }

    [Fact]
    public void AfterItsCountdownThePlayerRespawnsAtATeamSpawnPoint()
    {
        var player = StartRound();
        Run("wait 5", "tap btn_suicide", "wait 1");
        // One second after the suicide, the countdown shows 18.
        Assert.Contains("txt_respawnCd: Respawn in: 18", Screen());

        // 19.5 s covers the rest of the countdown.
        Run("wait 19.5");

        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(-22f, player.transform.position.z);
        Assert.Same(player.transform, Camera.main.transform.parent);
        Assert.Contains("[btn_suicide]", Screen());
    }

    [Fact]
    public void BringingTheEnemyFlagHomeWinsTheRound()
    {
        // Two stored captures plus this one must show 3 afterwards.
        PlayerPrefs.SetInt("FlagsCaptured", 2);
        Restart();
        var player = StartRound();

        Place(player, 0, 30);
        Run("wait 0.1");
        Assert.Same(FlagOf(Team.Team_red), player.gettedFlag);
        // A carried flag slows the robot to 0.8 of the base 4, that is 3.2.
        Assert.Equal(4 * 0.8f, player.MoveSpeed);
        Assert.Contains("sound: GetFlag", Output);
        Place(player, 0, -30);
        Run("wait 0.1");

        Assert.Contains("txt_roundResult: WIN!", Screen());
        Assert.Equal(3, PlayerData.FlagsCaptured);
        Assert.True(PlayerData.Achievements.ContainsKey(5));
    }

    [Fact]
    public void WaterDestroysARobotAndSendsAFlagToTheNearestCoast()
    {
        var player = StartRound();
        Place(player, 0, 30);
        Run("wait 0.1");

        // (22, -8) lies in water. The dropped flag is expected on the coast at (14, 0, -10).
        Place(player, 22, -8);
        Run("wait 0.1");

        Assert.False(player.gameObject.activeSelf);
        Assert.Equal(new Vector3(14, 0, -10), FlagOf(Team.Team_red).transform.position);
    }

    [Fact]
    public void BotsHeadOutTakeAFlagHomeAndBlowUpItsCarrier()
    {
        Run("tap StartGame", "wait 0.5");
        var bots = Object.FindObjectsOfType<AI>();
        Assert.Equal(9, bots.Length);
        // At the start every bot heads for a waypoint or a flag.
        Assert.All(bots, ai => Assert.True(ai.Target is Waypoint || ai.Target is Flag));
        var start = bots[0].transform.position;
        Run("wait 1.5");
        Assert.NotEqual(start, bots[0].transform.position);

        // With all bots stopped, only the chaser is turned back on below, so the carrier stays
        // where it is placed.
        StopBots();
        Run("wait 5");
        Robot carrier = Bot(Team.Team_red), chaser = Bot(Team.Team_blue);
        Place(chaser, 0, -36);
        // The red carrier stands on the blue flag point and picks the flag up, then targets its
        // own FlagPoint. The blue chaser, 6 units away, targets the carrier.
        Place(carrier, 0, -30);
        chaser.GetComponent<AI>().EnableAI();
        Run("wait 0.1");
        Assert.Same(FlagOf(Team.Team_blue), carrier.gettedFlag);
        Assert.IsType<FlagPoint>(carrier.GetComponent<AI>().Target);
        Assert.Same(carrier, chaser.GetComponent<AI>().Target);

        // Within 0.6 s the chaser blows itself up, destroys the carrier and leaves the flag
        // without a parent.
        Run("wait 0.6");

        Assert.False(chaser.gameObject.activeSelf);
        Assert.False(carrier.gameObject.activeSelf);
        Assert.Null(FlagOf(Team.Team_blue).transform.parent);
    }

    [Fact]
    public void TheRoundEndsWithItsResultAndPaysTheIncome()
    {
        var player = StartRound();
        Capture(player);
        var won = Screen();
        Assert.Contains("txt_roundResult: WIN!", won);
        // A win with no kills pays 300.
        Assert.Contains("txt_playerMoneyAdd: Money: 300", won);
        // The restart button starts off, hence the 1.1 s wait before it is tapped.
        Assert.Contains("[btn_restart off]", won);
        Assert.Contains("sound: Win", Output);
        Run("wait 1.1", "tap btn_restart", "wait 0.5");
        StopBots();
        // A red bot's capture makes the player's team lose.
        Capture(Bot(Team.Team_red));
        Run("wait 1.1");

        Assert.Contains("txt_roundResult: DEFEAT!", Screen());
        Assert.Contains("sound: Defeat", Output);
        // Over both rounds exactly one interstitial ad is logged.
        Assert.Equal(1, Output.Split("ad: interstitial").Length - 1);
        Restart();
        // After Restart the money is read from storage: 300 for the win minus 100 for the defeat.
        Assert.Equal(300 - 100, PlayerData.Money);
    }

    [Fact]
    public void PauseStopsTheRoundUntilResumedOrLeftForTheMenu()
    {
        StartRound();
        Run("wait 1.1", "tap Pause");
        string time = UIGame.Instance.txt_roundTime.text;
        Run("wait 3");
        var paused = Screen();
        // The clock text is unchanged after 3 s, so the pause stops the round.
        Assert.Contains("txt_roundTime: " + time, paused);
        Assert.Contains("[ReturnToGame]", paused);
        Assert.DoesNotContain("[btn_suicide]", paused);

        Run("tap ReturnToGame");
        Assert.Contains("[btn_suicide]", Screen());
        Assert.Equal(1f, Time.timeScale);

        Run("tap Pause", "tap ToMenuTEST", "wait 0.5");
        Assert.Contains("[StartGame]", Screen());
    }

    [Fact]
    public void AfterTheRoundTheShopButtonOpensTheMenuOnTheShop()
    {
        Capture(StartRound());

        Run("wait 1.1", "tap btn_toShop", "wait 0.5");

        Assert.Equal(ScenesManager.menuSceneIndex, SceneManager.GetActiveScene().buildIndex);
        // The menu opens on the shop showing the player's robot, Rover.
        Assert.Contains("txt_robotName: Rover", Screen());
    }

    [Fact]
    public void HpBarsAndTheBombSensorShowWhileAnEnemyIsInTheBlastRadius()
    {
        var player = StartRound();
        var enemy = Bot(Team.Team_red);
        // The enemy is put close enough to the player to be in the blast radius.
        Place(enemy, -40, -35);
        Run("wait 0.3");
        var bar = UIGame.Instance.hpBar[enemy.Id];
        var sensor = player.GetComponentInChildren<BombVisualSensor>();
        Assert.True(bar.gameObject.activeSelf);
        Assert.True(sensor.partOfDamageSensor.emission.enabled);
        // The sensor's start size is twice the blast radius of 22, that is 44.
        Assert.Equal(22 * 2f, sensor.partOfDamageSensor.main.startSize);
        Assert.Contains("sound: NearTarget", Output);

        // Far from the player, the enemy's bar and the sensor go off again.
        Place(enemy, 40, 40);
        Run("wait 0.3");

        Assert.False(bar.gameObject.activeSelf);
        Assert.False(sensor.partOfDamageSensor.emission.enabled);
    }

    /// <summary>
    /// Returns the SpriteRenderer that the object's MinimapTarget draws on the minimap.
    /// </summary>
    static SpriteRenderer Marker(Component obj)
    {
        return obj.GetComponent<MinimapTarget>().render;
    }

    [Fact]
    public void MinimapMarkersAreColouredBySide()
    {
        Run("tap StartGame", "wait 0.5");

        // The player's marker is white, teammates and the blue flag are green, and enemies are
        // red.
        Assert.Equal(Color.white, Marker(Player).color);
        Assert.Equal("player", Marker(Player).sprite.name);
        Assert.Equal(Color.green, Marker(Bot(Team.Team_blue)).color);
        Assert.Equal(Color.red, Marker(Bot(Team.Team_red)).color);
        Assert.Equal(Color.green, Marker(FlagOf(Team.Team_blue)).color);
        Assert.Equal("flag", Marker(FlagOf(Team.Team_red)).sprite.name);
        Assert.All(Object.FindObjectsOfType<FlagPoint>(), point => Assert.Equal("flagPoint", Marker(point).sprite.name));
    }

    [Fact]
    public void EventsPlayTheirSoundsAndTheCameraShakesWhenThePlayerBlowsUp()
    {
        StartRound();
        // A red bot on the blue flag point takes the flag, which logs FlagTakeAway.
        Place(Bot(Team.Team_red), 0, -30);
        Run("wait 0.1", "tap btn_acceleration", "wait 5");
        var camera = Camera.main.transform;

        Run("tap btn_suicide");
        // before is the camera position just before the shake begins.
        var before = camera.position;
        Run("wait 0.2");

        Assert.NotEqual(before, camera.position);
        Run("wait 2");
        // After 2 s the shake has died down to within 0.001 of where it started, and then the
        // camera stays still.
        Assert.True((camera.position - before).magnitude < 0.001f);
        var shaken = camera.position;
        Run("wait 0.3");
        Assert.Equal(shaken, camera.position);
        // A shorter shake ends with its swing still out, which is then taken back.
        camera.GetComponent<ShakeEffect>().decreaseFactor = 4;
        camera.GetComponent<ShakeEffect>().TestShake();
        Run("wait 1");
        Assert.True((camera.position - shaken).magnitude < 0.001f);
        foreach (var sound in new[] { "FlagTakeAway", "Acceleration", "Suicide", "Destroy" })
        {
            Assert.Contains("sound: " + sound, Output);
        }
    }

    [Fact]
    public void FriendlyFireTurnsOnForThePlayersNextRobot()
    {
        StartRound();
        // Turning friendly fire on during the round does not change the current robot.
        Run("tap Pause", "tap EnableFriendlyFire", "tap ReturnToGame");
        Assert.False(Player.friendlyFire);

        Run("tap Pause", "tap ToMenuTEST", "wait 0.5");
        // The robot built for the next round has friendly fire on.
        var player = StartRound();
        Assert.True(player.friendlyFire);
        Run("wait 5");
        var mate = Bot(Team.Team_blue);
        Place(mate, -40, -40);
        // A blue teammate blowing up beside the player now damages the player.
        mate.Suicide();

        Assert.True(player.hitPointsLeft < player.HitPoints);
    }

    [Fact]
    public void SSlowsTimeAndNRestoresIt()
    {
        StartRound();

        Run("key S");
        // Key S sets the time scale to 0.1, and key N sets it back to 1.
        Assert.Equal(0.1f, Time.timeScale);
        Run("key N");
        Assert.Equal(1f, Time.timeScale);
    }
}
