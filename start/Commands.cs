/*
 * Turns lines of text into player actions on the running scenes and prints what the screen holds.
 * Boot must come first: it registers the scenes once per process, zeroes the joystick and loads
 * the menu. Each later Run splits a line into words and acts on the first word, and most commands
 * then step the Engine so the action shows. Buttons are found by object name and pressed through
 * their onClick events, and the joystick is the static CrossPlatformInputManager axis table.
 * Screen walks every Behaviour it finds and prints one line for each kind it knows.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace GameStart
{
    /// <summary>
    /// The player's side of the start: taps, keys, the joystick, waiting and reading the screen.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Guards Scenes.Register, which builds the prefabs into static lists; without it a second
        /// Boot in the same process would add the three robots to Prefabs.Robots again.
        /// </summary>
        static bool registered;

        /// <summary>
        /// Loads the menu scene on the given PlayerPrefs file and shows its first frame.
        /// </summary>
        public static void Boot(string prefsFile)
        {
            if (!registered)
            {
                registered = true;
                Scenes.Register();
            }
            // The axes live in a static table, so a tilt left over from an earlier session would
            // keep steering after a reboot without these two resets.
            CrossPlatformInputManager.SetAxis("Vertical", 0f);
            CrossPlatformInputManager.SetAxis("Horizontal", 0f);
            Engine.Boot(prefsFile, ScenesManager.menuSceneIndex);
            Engine.Step();
        }

        public static void Run(string line)
        {
            // Runs of spaces and tabs count as one break, so "  tap   StartGame" and "tap
            // StartGame" give the same words; a blank line gives none and is ignored before
            // anything is echoed.
            var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            Console.WriteLine("> " + string.Join(" ", words));
            switch (words[0])
            {
                case "tap":
                    Tap(words[1]);
                    Engine.Step();
                    break;
                case "key":
                    // Key names match the KeyCode enum ignoring case, so "space" gives
                    // KeyCode.Space; unlike tap and stick, no Step follows.
                    Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    break;
                case "stick":
                    // Vertical comes first: "stick 1 -0.5" sets Vertical to 1 and Horizontal to
                    // -0.5, and both stay set until the next stick or Boot.
                    CrossPlatformInputManager.SetAxis("Vertical", Number(words[1]));
                    CrossPlatformInputManager.SetAxis("Horizontal", Number(words[2]));
                    Engine.Step();
                    break;
                case "wait":
                    // Seconds become a whole number of frames: if FrameLength were 0.02, "wait 1"
                    // would step 50 times. Math.Round sends halves to the even number, a negative
                    // time gives no steps, and the loop stops once the engine is quitting.
                    for (int frames = (int)Math.Round(Number(words[1]) / Engine.FrameLength); frames > 0 && !Engine.Quitting; frames--)
                    {
                        Engine.Step();
                    }
                    break;
                case "screen":
                    Screen();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        static float Number(string word)
        {
            // The invariant culture makes "0.5" mean a half whatever the machine's locale.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        static void Tap(string name)
        {
            // Matches the GameObject name exactly and takes the first hit; Scenes gives several
            // buttons the same name (BackToMenu, ToMenuTEST), so the order FindObjectsOfType
            // returns decides which one is pressed.
            var button = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == name);
            if (button == null)
            {
                Console.WriteLine("no button " + name + " on the screen");
            }
            else if (!button.interactable)
            {
                Console.WriteLine(name + " is off");
            }
            else
            {
                button.onClick.Invoke();
            }
        }

        static void Screen()
        {
            Console.WriteLine("-- screen --");
            foreach (var b in UnityEngine.Object.FindObjectsOfType<Behaviour>())
            {
                if (b is Text)
                {
                    Console.WriteLine(b.name + ": " + ((Text)b).text.Replace("\n", " "));
                }
                else if (b is Button)
                {
                    Console.WriteLine("[" + b.name + (((Button)b).interactable ? "]" : " off]"));
                }
                else if (b is Robot)
                {
                    var robot = (Robot)b;
                    // hp prints as hitPointsLeft/HitPoints; the bar part appears only when
                    // UIGame.Instance is set and holds an active bar for this robot's Id.
                    Console.WriteLine("robot " + robot.Id + " " + robot.Name + (robot == GameController.playerRobot ? " (player) " : " ") + robot.ObjectTeam
                        + " at " + robot.transform.position + " hp " + robot.hitPointsLeft + "/" + robot.HitPoints
                        + (robot.gettedFlag != null ? " carrying the " + robot.gettedFlag.ObjectTeam + " flag" : "")
                        + (UIGame.Instance != null && UIGame.Instance.hpBar.TryGetValue(robot.Id, out HpBar bar) && bar.gameObject.activeInHierarchy ? " hp bar " + Printed(bar.img.fillAmount) : "")
                        + Marker(robot));
                }
                else if (b is Flag)
                {
                    var flag = (Flag)b;
                    // A flag linked to a flag point counts as resting there; otherwise any parent
                    // counts as carried and no parent as loose.
                    string where = flag.flagPoint != null ? "on the " + flag.flagPoint.ObjectTeam + " flag point" : flag.transform.parent != null ? "carried" : "loose";
                    Console.WriteLine("flag " + flag.ObjectTeam + " at " + flag.transform.position + " " + where + Marker(flag));
                }
                else if (b is FlagPoint)
                {
                    Console.WriteLine("flag point " + ((FlagPoint)b).ObjectTeam + " at " + b.transform.position + Marker(b));
                }
                else if (b is BombVisualSensor sensor && sensor.owner == GameController.playerRobot && sensor.partOfDamageSensor.emission.enabled)
                {
                    Console.WriteLine("bomb sensor: circles " + Printed(sensor.fullDamageSensor.main.startSize) + " and " + Printed(sensor.partOfDamageSensor.main.startSize));
                }
                else if (b is ScenesManager scenes && scenes.loadingBar.activeInHierarchy)
                {
                    Console.WriteLine("loading bar: " + Printed(scenes.img_bar.fillAmount));
                }
                else if (b is UIShop shop && UIMenu.Instance.shopPanel.activeInHierarchy)
                {
                    // Printed only while the shop panel is active; each count is out of the images
                    // in that row, ten as Scenes builds them.
                    Console.WriteLine("shop points: hp " + Points(shop.img_hpPoints, shop.sprite_hpPoint) + ", speed " + Points(shop.img_speedPoints, shop.sprite_speedPoint)
                        + ", power " + Points(shop.img_powerPoints, shop.sprite_powerPoint));
                }
            }
            if (Camera.main != null)
            {
                Console.WriteLine("camera at " + Camera.main.transform.position);
            }
        }

        static string Printed(float value)
        {
            // Up to two decimals with no trailing zeros: 0.5 prints "0.5", 1 prints "1", 0.333
            // prints "0.33".
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// How many of a row of shop points show the full sprite.
        /// </summary>
        public static int Points(Image[] points, Sprite full)
        {
            // Compares each image's overrideSprite with the full sprite by reference, so
            // empty-point sprites and unset images both count as not full; three full of ten gives
            // 3.
            return Array.FindAll(points, p => p.overrideSprite == full).Length;
        }

        /// <summary>
        /// The minimap marker of an object: its sprite's name and its colour as r, g, b.
        /// </summary>
        static string Marker(Component obj)
        {
            var target = obj.GetComponent<MinimapTarget>();
            if (target == null || target.render == null)
            {
                return "";
            }
            var c = target.render.color;
            return " marker " + target.render.sprite.name + " (" + Printed(c.r) + ", " + Printed(c.g) + ", " + Printed(c.b) + ")";
        }
    }
}
