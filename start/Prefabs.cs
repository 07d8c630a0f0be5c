/*
 * Builds the stock objects the scenes point at and keeps them in static fields, which Scenes later
 * copies into the fields of the objects it makes. The object-making code is handed to
 * Engine.BuildAssets as one delegate; the three robots in it share one crashed model and one
 * explode and destroy object. Each achievement is registered as a resource as soon as it is made,
 * while the sound clips are registered after that delegate is handed over, one per name in the
 * table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameStart
{
    /// <summary>
    /// The assets the scenes point to: robot, flag, bomb sensor, HP bar and achievement-entry
    /// prefabs, and the Resources folders "Achievs" and "Sound". Names, prices and stats are
    /// made-up data; art and sound are blank placeholders.
    /// </summary>
    static class Prefabs
    {
        /// <summary>
        /// Build appends to this list and nothing clears it, so Build must run only once per
        /// process, as Commands ensures; RobotsList in the menu scene is given this list.
        /// </summary>
        public static readonly List<Robot> Robots = new List<Robot>();
        public static Flag Flag;
        public static BombVisualSensor BombSensor;
        public static HpBar HpBar;
        public static GameObject AchieveEntry;

        /// <summary>
        /// One AudioClip is registered per name, named exactly as written here.
        /// </summary>
        static readonly string[] sounds =
        {
            "Menu", "Game", "Click", "BuyRobot", "BuyResearch", "UseRobot", "GetAchieve", "Win", "Defeat", "Draw",
            "GetFlag", "ReturnFlag", "FlagTakeAway", "Suicide", "Destroy", "Move", "NearTarget", "Acceleration",
            "DuibleKill", "TripleKill", "UltraKill", "Rampage",
        };

        public static void Build()
        {
            Engine.BuildAssets(() =>
            {
                var crashed = new GameObject("CrashedModel");
                // Three Rigidbody children, part1 to part3, under one crashed model that every
                // robot points to.
                for (int i = 1; i <= 3; i++)
                {
                    Make.Add<Rigidbody>("part" + i, crashed.transform);
                }
                var explode = Make.Add<AutoDestroy>("Explode").gameObject;
                var destroy = Make.Add<AutoDestroy>("Destroy").gameObject;
                // After the type come hit points, damage and speed: Rover 400/300/4, Dart
                // 250/200/7, Boomer 600/700/3; Rover costs 0, the others 1500 and 3000.
                Robots.Add(Robot(1, "Rover", "A steady all-rounder.", 0, RobotType.Default, 400, 300, 4, crashed, explode, destroy));
                Robots.Add(Robot(2, "Dart", "Fast and light, a small bomb.", 1500, RobotType.Runner, 250, 200, 7, crashed, explode, destroy));
                Robots.Add(Robot(3, "Boomer", "Slow and tough, a huge bomb.", 3000, RobotType.Bomber, 600, 700, 3, crashed, explode, destroy));

                Flag = Make.Add<Flag>("Flag");
                // The MeshCollider is made a trigger of radius 1 around the flag's position.
                var flagCollider = Flag.gameObject.AddComponent<MeshCollider>();
                flagCollider.isTrigger = true;
                flagCollider.radius = 1f;
                Make.Add<ParticleSystem>("fx", Flag.transform);

                BombSensor = Make.Add<BombVisualSensor>("BombSensor");
                BombSensor.fullDamageSensor = Make.Add<ParticleSystem>("fullDamageSensor", BombSensor.transform);
                BombSensor.partOfDamageSensor = Make.Add<ParticleSystem>("partOfDamageSensor", BombSensor.transform);

                // A parentless Image carrying HpBar; the game scene gives it to
                // UIGame.hpBarPrefab.
                var bar = Make.Image("HpBar", null);
                HpBar = bar.gameObject.AddComponent<HpBar>();

                AchieveEntry = Make.Image("achievePref", null).gameObject;
                Make.Text("txt_name", AchieveEntry.transform);
                Make.Text("txt_desc", AchieveEntry.transform);
                Make.Image("img", AchieveEntry.transform);

                Achieve<AchieveFirstImporvement>(1, "First upgrade", "Buy your first upgrade.");
                Achieve<AchieveMaxLvlImporvement>(2, "Maxed out", "Raise one upgrade to its top level.");
                Achieve<AchieveAllImporvements>(3, "Fully upgraded", "Raise every upgrade to its top level.");
                // Achieve returns the new component so the targets can be set: 10 kills, 3 flags
                // and 2 robots for a multi-kill.
                Achieve<AchieveKillEnemies>(4, "Hunter", "Destroy 10 enemy robots.").count = 10;
                Achieve<AchieveCaptureFlags>(5, "Flag bearer", "Capture 3 enemy flags.").count = 3;
                Achieve<AchieveMultiKill>(6, "Double kill", "Destroy 2 robots within a second.").count = 2;
            });
            foreach (var name in sounds)
            {
                Engine.AddResource("Sound", new AudioClip { name = name });
            }
        }

        static Robot Robot(int id, string name, string desc, int price, RobotType type, float hp, int damage, float speed, GameObject crashed, GameObject explode, GameObject destroy)
        {
            var robot = Make.Add<Robot>(name);
            robot.gameObject.AddComponent<SphereCollider>().radius = 1f;
            robot.gameObject.AddComponent<Rigidbody>();
            Make.Add<Light>("Light", robot.transform, new Vector3(0, 2, 0));
            Make.Add<Animator>("Body", robot.transform);
            // The carry point sits at local (0, 2.5, -0.5), above and slightly behind the robot's
            // centre.
            robot.flagPoint = Make.Obj("flagPoint", robot.transform, new Vector3(0, 2.5f, -0.5f)).transform;
            robot.prefabID = id;
            robot.Name = name;
            robot.Desc = desc;
            robot.Price = price;
            robot.robotType = type;
            robot.base_hitPoints = hp;
            robot.base_damage = damage;
            robot.base_moveSpeed = speed;
            // Each robot gets its own empty Model object, unlike the crashed model, which all of
            // them share.
            robot.Model = new GameObject(name + "Model");
            robot.CrashedModelPref = crashed;
            robot.ExplodePrefab = explode;
            robot.DestroyPrefab = destroy;
            return robot;
        }

        static T Achieve<T>(int id, string name, string desc) where T : Achievement
        {
            // Object name, display name and sprite name are all the same string; prefabID runs 1
            // to 6 across Build's calls.
            var achieve = Make.Add<T>(name);
            achieve.prefabID = id;
            achieve.Name = name;
            achieve.Desc = desc;
            achieve.sprite = Make.Sprite(name);
            Engine.AddResource("Achievs", achieve.gameObject);
            return achieve;
        }
    }
}
