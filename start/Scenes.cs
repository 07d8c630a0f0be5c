/*
 * Builds the two scenes in code. Register first builds the shared prefabs, then gives Engine one
 * builder method per build index. Menu and Game each make a main camera, the manager components
 * and one canvas, and store every UI piece in the field of the manager that reads it; panels that
 * should start hidden are made inactive. Buttons get method-group listeners bound to the manager
 * instances made a few lines above, so each listener acts on this scene's own objects. Game also
 * lays out the map: two team bases on the z axis, coast points and water triggers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameStart
{
    /// <summary>
    /// The objects the menu scene (build index 0) and the game scene (1) hold, with the field
    /// values src/ reads and the buttons wired as the scenes wired them.
    /// </summary>
    static class Scenes
    {
        public static void Register()
        {
            // Prefabs must exist first, because both builders copy references from Prefabs' static
            // fields.
            Prefabs.Build();
            Engine.AddScene(ScenesManager.menuSceneIndex, "Menu", Menu);
            Engine.AddScene(ScenesManager.gameSceneIndex, "Game", Game);
        }

        static GameObject MainCamera(Vector3 position)
        {
            var cam = Make.Obj("Main Camera", null, position);
            // Camera.main looks for this tag, so Commands.Screen and any other Camera.main caller
            // find this camera.
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            return cam;
        }

        static Image LoadingBar(Transform canvas, ScenesManager scenes)
        {
            // The bar starts hidden; ScenesManager holds both the bar and its fill image img_bar,
            // while the separate img_loading image returned here goes to the UI script's own
            // field.
            scenes.loadingBar = Make.UI("loadingBar", canvas, false);
            scenes.img_bar = Make.Image("img_bar", scenes.loadingBar.transform);
            return Make.Image("img_loading", canvas);
        }

        /// <summary>
        /// The popup an unlocked achievement shows until its Animation ends.
        /// </summary>
        static GameObject AchievePanel(Transform canvas, out Text name, out Text desc, out Image img)
        {
            var panel = Make.UI("achievePanel", canvas, false);
            // Animation counts its 3 seconds from each activation, so the popup reports playing
            // for 3 seconds after every showing.
            panel.AddComponent<Animation>().length = 3f;
            // The out parameters write straight into the caller's fields, as the calls from Menu
            // and Game pass them.
            name = Make.Text("txt_achieveName", panel.transform);
            desc = Make.Text("txt_achieveDesc", panel.transform);
            img = Make.Image("img_achieve", panel.transform);
            return panel;
        }

        static GameObject Points(string name, Transform parent)
        {
            var panel = Make.UI(name, parent);
            // Ten images, point1 to point10, make one stat row; Commands.Points counts how many of
            // them show the full sprite.
            for (int i = 1; i <= 10; i++)
            {
                Make.Image("point" + i, panel.transform);
            }
            return panel;
        }

        static void Menu()
        {
            MainCamera(new Vector3(0, 1, -10));
            var menu = Make.Add<Menu>("Menu");
            var uiMenu = Make.Add<UIMenu>("UIMenu");
            var shop = Make.Add<Shop>("Shop");
            shop.ModelSpawnPoint = Make.Obj("ModelSpawnPoint").transform;
            var uiShop = Make.Add<UIShop>("UIShop");
            var uiAchievements = Make.Add<UIAchievements>("UIAchievements");
            Make.Add<SoundManager>("SoundManager");
            var scenes = Make.Add<ScenesManager>("ScenesManager");
            var robots = Make.Add<RobotsList>("RobotsList");
            // RobotsList keeps its robots in a private field, so reflection stores the
            // Prefabs.Robots list there, with the three robots in Build's order.
            Make.Serialized(robots, "_list", Prefabs.Robots);
            var achievs = Make.Add<AchievsManager>("AchievsManager");
            Make.Add<AdsManager>("AdsManager");
            var canvas = Make.UI("Canvas", null).transform;

            uiMenu.menuPanel = Make.UI("menuPanel", canvas);
            var mp = uiMenu.menuPanel.transform;
            Make.Button("StartGame", mp, menu.StartGame);
            // Listeners run in order: Shop.OpenShop, then UIMenu.OpenShop; on the next button
            // UIMenu.OpenAchievements runs before AchievsManager.UpdateAchievsUI.
            Make.Button("OpenShop", mp, shop.OpenShop, uiMenu.OpenShop);
            Make.Button("OpenAchievements", mp, uiMenu.OpenAchievements, achievs.UpdateAchievsUI);
            Make.Button("OpenTutorial", mp, uiMenu.OpenTutorial);
            Make.Button("ResetPlayerData", mp, menu.ResetPlayerData);
            Make.Button("ExitGame", mp, menu.ExitGame);
            uiMenu.moneyPanel = Make.UI("moneyPanel", canvas);
            uiMenu.txt_money = Make.Text("txt_money", uiMenu.moneyPanel.transform);
            uiMenu.img_banner = Make.Image("img_banner", canvas);
            uiMenu.img_loading = LoadingBar(canvas, scenes);

            // This panel and the tutorial, achievements and confirm panels start inactive;
            // menuPanel, moneyPanel and the banner are active at load.
            uiMenu.shopPanel = Make.UI("shopPanel", canvas, false);
            var sp = uiMenu.shopPanel.transform;
            uiShop.txt_robotName = Make.Text("txt_robotName", sp);
            uiShop.txt_robotPrice = Make.Text("txt_robotPrice", sp);
            uiShop.txt_robotDesc = Make.Text("txt_robotDesc", sp);
            uiShop.img_robotBackground = Make.Image("img_robotBackground", sp);
            uiShop.img_needBuy = Make.Image("img_needBuy", sp);
            uiShop.hpPanel = Points("hpPanel", sp);
            uiShop.speedPanel = Points("speedPanel", sp);
            uiShop.powerPanel = Points("powerPanel", sp);
            uiShop.sprite_hpPoint = Make.Sprite("hpPoint");
            uiShop.sprite_speedPoint = Make.Sprite("speedPoint");
            uiShop.sprite_powerPoint = Make.Sprite("powerPoint");
            uiShop.sprite_hpEmptyPoint = Make.Sprite("hpEmptyPoint");
            uiShop.sprite_speedEmptyPoint = Make.Sprite("speedEmptyPoint");
            uiShop.sprite_powerEmptyPoint = Make.Sprite("powerEmptyPoint");
            uiShop.btn_prev = Make.Button("btn_prev", sp, shop.PrevObject);
            uiShop.btn_next = Make.Button("btn_next", sp, shop.NextObject);
            uiShop.btn_buy = Make.Button("btn_buy", sp, shop.OpenConfirmBuyObject);
            uiShop.btn_use = Make.Button("btn_use", sp, shop.UseRobot);
            for (int i = 1; i <= 4; i++)
            {
                // The copy gives each lambda its own id: a C# for loop has a single i, which is 5
                // once the loop ends, so capturing i would make all four buttons call
                // OpenConfirmBuyStat(5).
                int id = i;
                // ui_robotAdvancedParams must already have at least four slots and row.levels must
                // already be a list; stats 1 to 4 go to indexes 0 to 3.
                var row = Make.UI("stat" + i, sp).AddComponent<UIRobotAdvancedParameter>();
                row.btn_buy = Make.Button("btn_buyStat" + i, row.transform, () => shop.OpenConfirmBuyStat(id));
                row.txt_cost = Make.Text("txt_cost", row.transform);
                for (int n = 1; n <= 5; n++)
                {
                    // Five "*" texts per stat row, level1 to level5.
                    row.levels.Add(Make.Text("level" + n, row.transform, "*").gameObject);
                }
                uiShop.ui_robotAdvancedParams[i - 1] = row;
            }
            // BackToMenu appears on the shop, tutorial and achievements panels, each running
            // UIMenu.BackToMenu and then Menu.ReturnToMenu.
            Make.Button("BackToMenu", sp, uiMenu.BackToMenu, menu.ReturnToMenu);

            uiMenu.tutorialPanel = Make.UI("tutorialPanel", canvas, false);
            Make.Text("txt_tutorial", uiMenu.tutorialPanel.transform, "Drive with the stick, blow up near enemies, bring their flag to yours.");
            Make.Button("BackToMenu", uiMenu.tutorialPanel.transform, uiMenu.BackToMenu, menu.ReturnToMenu);

            uiMenu.achievementsPanel = Make.UI("achievementsPanel", canvas, false);
            uiAchievements.groupParent = Make.UI("groupParent", uiMenu.achievementsPanel.transform);
            uiAchievements.achievePref = Prefabs.AchieveEntry;
            uiAchievements.col_opened = Color.green;
            uiAchievements.col_closed = Color.white;
            Make.Button("BackToMenu", uiMenu.achievementsPanel.transform, uiMenu.BackToMenu, menu.ReturnToMenu);

            uiShop.confirmPanel = Make.UI("confirmPanel", canvas, false);
            uiShop.txt_confirmQuestion = Make.Text("txt_confirmQuestion", uiShop.confirmPanel.transform);
            // Both confirm buttons get no listeners here.
            uiShop.btn_confirmYes = Make.Button("btn_confirmYes", uiShop.confirmPanel.transform);
            uiShop.btn_confirmNo = Make.Button("btn_confirmNo", uiShop.confirmPanel.transform);

            uiAchievements.achievePanel = AchievePanel(canvas, out uiAchievements.txt_achieveName, out uiAchievements.txt_achieveDesc, out uiAchievements.img_achieve);
        }

        static void Game()
        {
            // The game camera sits 30 up at z -45, south of the blue base at z -30, and carries
            // ShakeEffect.
            MainCamera(new Vector3(0, 30, -45)).AddComponent<ShakeEffect>();
            // A separate point 4 up and 8 back, pitched 15 degrees downward.
            Make.Obj("CamObjectModePoint", null, new Vector3(0, 4, -8)).transform.rotation = Quaternion.Euler(15, 0, 0);
            Make.Add<AchievsManager>("AchievsManager");
            var gc = Make.Add<GameController>("GameController");
            gc.flagPrefab = Prefabs.Flag;
            gc.bombSensorPref = Prefabs.BombSensor;
            // robotsCountPerTeam matches the five spawn points Base makes for each team.
            gc.roundTime = 5;
            gc.robotsCountPerTeam = 5;
            var ui = Make.Add<UIGame>("UIGame");
            Make.Add<Spawner>("Spawner");
            Make.Add<ObjectController>("ObjectController");
            var map = Make.Add<MiniMap>("MiniMap");
            // Commands.Screen prints these sprite names with the marker's colour.
            map.sprite_player = Make.Sprite("player");
            map.sprite_robot = Make.Sprite("robot");
            map.sprite_flag = Make.Sprite("flag");
            map.sprite_flagPoint = Make.Sprite("flagPoint");
            map.col_player = Color.white;
            map.col_friend = Color.green;
            map.col_enemy = Color.red;
            map.col_neutral = Color.cyan;
            Make.Add<MoveController>("MoveController");
            Make.Add<SoundManager>("SoundManager");
            var scenes = Make.Add<ScenesManager>("ScenesManager");
            Make.Add<AdsManager>("AdsManager");
            var canvas = Make.UI("Canvas", null).transform;

            // The suicide and acceleration buttons get no listeners here; each cooldown text is a
            // child of its button.
            ui.btn_suicide = Make.Button("btn_suicide", canvas);
            ui.txt_suicideCd = Make.Text("txt_suicideCd", ui.btn_suicide.transform);
            ui.btn_acceleration = Make.Button("btn_acceleration", canvas);
            ui.txt_accelCd = Make.Text("txt_accelCd", ui.btn_acceleration.transform);
            ui.txt_respawnCd = Make.Text("txt_respawnCd", canvas);
            ui.txt_hp = Make.Text("txt_hp", canvas);
            ui.txt_roundTime = Make.Text("txt_roundTime", canvas);
            ui.txt_frags = Make.Text("txt_frags", canvas);
            ui.txt_deaths = Make.Text("txt_deaths", canvas);
            ui.img_joystick = Make.Image("img_joystick", canvas);
            ui.img_joystickBack = Make.Image("img_joystickBack", canvas);
            Make.Button("Pause", canvas, gc.Pause);
            ui.hpBarsParent = Make.UI("hpBarsParent", canvas);
            ui.hpBarPrefab = Prefabs.HpBar;

            ui.statisticPanel = Make.UI("statisticPanel", canvas, false);
            var st = ui.statisticPanel.transform;
            ui.txt_roundResult = Make.Text("txt_roundResult", st);
            ui.txt_playerKills = Make.Text("txt_playerKills", st);
            ui.txt_playerDeaths = Make.Text("txt_playerDeaths", st);
            ui.txt_playerMoneyAdd = Make.Text("txt_playerMoneyAdd", st);
            // ToMenuTEST appears on both the statistic and pause panels, both calling
            // GameController.ToMenuTEST.
            ui.btn_restart = Make.Button("btn_restart", st, gc.RestartGameTEST);
            ui.btn_toShop = Make.Button("btn_toShop", st, gc.GoToShop);
            Make.Button("ToMenuTEST", st, gc.ToMenuTEST);

            ui.pausePanel = Make.UI("pausePanel", canvas, false);
            var pp = ui.pausePanel.transform;
            Make.Button("ReturnToGame", pp, gc.ReturnToGame);
            Make.Button("ToMenuTEST", pp, gc.ToMenuTEST);
            Make.Button("EnableFriendlyFire", pp, gc.EnableFriendlyFire);
            Make.Button("DisableFriendlyFire", pp, gc.DisableFriendlyFire);

            ui.gameDescObj = Make.UI("gameDescObj", canvas, false);
            Make.Text("txt_gameDesc", ui.gameDescObj.transform, "Bring the enemy flag to your flag point; blow up near enemies.");
            Make.Button("DisableGameDesc", ui.gameDescObj.transform, gc.DisableGameDesc);

            ui.achievePanel = AchievePanel(canvas, out ui.txt_achieveName, out ui.txt_achieveDesc, out ui.img_achieve);
            ui.img_loading = LoadingBar(canvas, scenes);

            // Blue gets the south base (side -1) and red the north one (side 1).
            Base(Team.Team_blue, -1);
            Base(Team.Team_red, 1);
            // Two points tagged CoastPoint east of the middle, at (14, 0, -10) and (14, 0, 10).
            foreach (var z in new[] { -10f, 10f })
            {
                Make.Obj("CoastPoint", null, new Vector3(14, 0, z)).tag = "CoastPoint";
            }
            // Three trigger spheres of radius 4 centred 8 apart at x 22 just touch, covering z
            // from -12 to 12.
            foreach (var z in new[] { -8f, 0f, 8f })
            {
                var water = Make.Add<WaterTrigger>("Water", null, new Vector3(22, 0, z));
                var col = water.gameObject.AddComponent<SphereCollider>();
                col.isTrigger = true;
                col.radius = 4f;
            }
        }

        /// <summary>
        /// A team's flag point, five spawn points facing the other base and three waypoints in the
        /// middle; side -1 is the south base, 1 the north one, 60 units apart.
        /// </summary>
        static void Base(Team team, int side)
        {
            // Flag points land at z -30 for blue and 30 for red, each inside a radius-2 trigger.
            var point = Make.Add<FlagPoint>("FlagPoint", null, new Vector3(0, 0, 30 * side));
            point.ObjectTeam = team;
            var col = point.gameObject.AddComponent<SphereCollider>();
            col.isTrigger = true;
            col.radius = 2f;
            for (int i = -2; i <= 2; i++)
            {
                // Spawn x runs -8, -4, 0, 4, 8 and z is 22 on the base's side, 8 units in front of
                // its flag point; yaw 0 faces north for the south base and 180 faces south for the
                // north base.
                var spawn = Make.Add<SpawnPoint>("SpawnPoint", null, new Vector3(4 * i, 0, 22 * side));
                spawn.team = team;
                spawn.transform.rotation = Quaternion.Euler(0, side < 0 ? 0 : 180, 0);
            }
            for (int i = -1; i <= 1; i++)
            {
                // With side 1 the waypoints are (-12, 0, -2), (0, 0, 3) and (12, 0, 8); with side
                // -1 the z values become 2, -3 and -8, a mirror image across z 0.
                Make.Add<Waypoint>("Waypoint", null, new Vector3(12 * i, 0, 5 * i * side + 3 * side)).team = team;
            }
        }
    }
}
