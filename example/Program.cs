/*
 * Runs the game's scripts from text commands, with no real engine behind them. Main registers the
 * scene builders, loads the first scene, runs one frame and prints the screen. After that, Run
 * handles each non-blank input line and prints either a short error or the new screen line. The
 * command helpers set inputs on the engine stubs or send messages to scripts, then advance frames
 * through PlayerLoop.Frame so that Update, coroutines and scene switches take effect. Screen then
 * reads the state back through the fields that Scenes keeps.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads the first scene, then reads one command a line; after each, a frame runs and one
/// line shows the screen.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The invariant culture makes float.Parse and the F1/F2 formats use a dot as the decimal
        // mark, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // LoadScene only records the name, and SceneManager builds the scene at the end of the
        // next frame. The frame below must therefore run before Screen can read any scene fields.
        SceneManager.LoadScene(Scenes.First);
        PlayerLoop.Frame();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Removing empty entries lets repeated spaces through, and a blank line gives no
            // words, so nothing is printed for it.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
                Console.WriteLine(Run(words));
        }
    }

    private static string Run(string[] words)
    {
        // A missing argument makes words[1] throw IndexOutOfRangeException, and a non-number makes
        // Parse throw FormatException. Both become "bad arguments"; any other exception leaves
        // Main.
        try
        {
            switch (words[0])
            {
                case "wait":
                    Wait(float.Parse(words[1]));
                    break;
                case "tap":
                    // The optional third word is a number passed on to the button, as in "tap
                    // dance 2"; without it the number is 0.
                    if (!Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 0))
                        return $"no {words[1]} button on this screen";
                    break;
                case "enter":
                case "exit":
                    // The name must be registered and its collider not destroyed. Triggers keeps
                    // the colliders of an earlier GameScene, but a destroyed one compares equal to
                    // null, so leaving the game makes "enter bottle" fail here.
                    if (!Scenes.Triggers.TryGetValue(words[1], out Collider trigger) || trigger == null)
                        return $"no trigger {words[1]} here";
                    Walk(words[0] == "enter", words[1]);
                    break;
                case "drag":
                case "pinch":
                    // Rig is null until a GameScene has been built, and it compares equal to null
                    // once that scene has been torn down.
                    if (Scenes.Rig == null)
                        return "no camera to turn on this screen";
                    // A third word "ui" makes the drag start over UI, as in "drag 100 ui".
                    if (words[0] == "drag")
                        Drag(float.Parse(words[1]), words.Length > 2 && words[2] == "ui");
                    else
                        Pinch(float.Parse(words[1]));
                    break;
                case "focus":
                    Focus(words[1] == "on");
                    break;
                case "gizmos":
                    Gizmos();
                    break;
                default:
                    return $"unknown command {words[0]}";
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return $"bad arguments: {string.Join(' ', words)}";
        }
        return Screen();
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds / frameTime, rounded. For example, 1 s at 0.02 gives 50
        // frames and 1 s at 0.005 gives 200. Zero or negative seconds run no frame.
        for (int frame = 0; frame < Math.Round(seconds / PlayerLoop.frameTime); frame++)
            PlayerLoop.Frame();
    }

    /// <summary>
    /// Presses a button if the screen shows it, calling what its Unity button would.
    /// </summary>
    public static bool Tap(string button, int number = 0)
    {
        // Maps each button to the object that must be active in the hierarchy for the button to
        // count as on screen. An unknown name maps to null, so the check below rejects it.
        GameObject shownOn = button switch
        {
            "play" => Scenes.Menu?.gameObject,
            "resume" => Scenes.PausePanel,
            "use" => Scenes.UseButton,
            "pause" or "dance" or "next" or "prev" or "music" or "menu" => Scenes.GamePanel,
            _ => null,
        };
        // "rewarded" and "video" skip the visibility check and are accepted on any screen.
        if (button != "rewarded" && button != "video" && (shownOn == null || !shownOn.activeInHierarchy))
            return false;
        switch (button)
        {
            case "play": Scenes.Menu.LoadGameScene(); break;
            case "pause": Scenes.Game.Pause(true); break;
            case "resume": Scenes.Game.Pause(false); break;
            case "dance": Scenes.Game.Dance(number); break;
            case "next": Scenes.Game.PlayMusic(1); break;
            case "prev": Scenes.Game.PlayMusic(-1); break;
            case "music": Scenes.Game.PauseMusic(); break;
            case "menu": Scenes.Game.ToMenu(); break;
            case "use": Scenes.Mother.UseObject(); break;
            case "rewarded": AdManager.ShowRewarded(); break;
            case "video": AdManager.ShowVideo(); break;
        }
        // One frame runs after the handler, so any scene load or coroutine it started moves on
        // before Screen is read.
        PlayerLoop.Frame();
        return true;
    }

    // In place of the physics engine.
    public static void Walk(bool enter, string trigger)
    {
        // Every component of the mother gets the message, with the trigger's collider as its
        // argument, the way physics would deliver it.
        Scenes.Mother.gameObject.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", Scenes.Triggers[trigger]);
        PlayerLoop.Frame();
    }

    public static void Drag(float dx, bool overUI)
    {
        Scenes.Events.pointerOverUI = overUI;
        // Steps gives one frame per 10 px, and at least one. For example, dx 100 gives 10 steps of
        // 10 px, and dx 5 gives 1 step of 5 px.
        int steps = Steps(dx);
        Fingers(new[] { 500f }, new[] { dx / steps }, steps);
        Scenes.Events.pointerOverUI = false;
    }

    /// <summary>
    /// Two fingers whose spacing grows by px; negative closes them.
    /// </summary>
    public static void Pinch(float px)
    {
        int steps = Steps(px);
        // The fingers start 100 + |px| apart, centred on x = 500, and each moves px/2. For px =
        // 100 they go from 400/600 to 350/650; for px = -100 they go from 400/600 to 450/550, so
        // closing always ends 100 apart.
        float spacing = 100 + Math.Abs(px);
        Fingers(new[] { 500 - spacing / 2, 500 + spacing / 2 }, new[] { -px / 2 / steps, px / 2 / steps }, steps);
    }

    private static int Steps(float distance) => Math.Max(1, (int)Math.Abs(distance / 10));

    // Fingers begin at startX, move by stepX for steps frames, then lift, one frame each.
    private static void Fingers(float[] startX, float[] stepX, int steps)
    {
        // This gives steps + 2 frames: frame 0 is Began, frames 1..steps are Moved by stepX, and
        // the last is Ended at the final position with zero delta. Touches are cleared afterwards,
        // so later frames see none.
        for (int frame = 0; frame <= steps + 1; frame++)
        {
            bool moving = frame > 0 && frame <= steps;
            Input.touches = new Touch[startX.Length];
            for (int i = 0; i < startX.Length; i++)
                Input.touches[i] = new Touch
                {
                    phase = frame == 0 ? TouchPhase.Began : moving ? TouchPhase.Moved : TouchPhase.Ended,
                    position = new Vector2 { x = startX[i] + stepX[i] * Math.Min(frame, steps), y = 500 },
                    deltaPosition = new Vector2 { x = moving ? stepX[i] : 0 },
                };
            PlayerLoop.Frame();
        }
        Input.touches = new Touch[0];
    }

    public static void Focus(bool hasFocus)
    {
        PlayerLoop.Broadcast("OnApplicationFocus", hasFocus);
        PlayerLoop.Frame();
    }

    // In place of the editor.
    public static void Gizmos()
    {
        PlayerLoop.Broadcast("OnDrawGizmos");
        PlayerLoop.Frame();
    }

    public static string Screen()
    {
        // Any scene other than the menu and the game, such as FirstScene or LoadScene, shows Bar,
        // the bar its own builder set.
        string scene = SceneManager.activeScene;
        if (scene == "MenuScene")
            return $"{scene}: showcase camera at {Scenes.Showcase.position}";
        if (scene != "GameScene")
            return $"{scene}: loading bar {Scenes.Bar.fillAmount:F2}";
        // Yaw is the angle of the rig's local forward in the x-z plane: (0,0,1) gives 0 and
        // (1,0,0) gives 90.
        Vector3 forward = Scenes.Rig.transform.localRotation * new Vector3(0, 0, 1);
        return $"{scene}: sleep {Scenes.SleepBar.fillAmount:F2} food {Scenes.FoodBar.fillAmount:F2} toilet {Scenes.ToiletBar.fillAmount:F2}"
            + $" | use button {Shown(Scenes.UseButton)} | light {(Scenes.RoomLight.enabled ? "on" : "off")}"
            + $" | bottle {Shown(Scenes.Bottle)} basket {Shown(Scenes.Basket)} | pet {Shown(Scenes.Pet.gameObject)} child {Shown(Scenes.Child)}"
            + $" | {(Scenes.PausePanel.activeSelf ? "pause" : "game")} panel | animation {Scenes.PetAnimator.state ?? "none"}"
            + $" | music {Scenes.Music.clip?.name ?? "none"} {(Scenes.Music.isPlaying ? "playing" : "stopped")}"
            + $" | camera yaw {Math.Atan2(forward.x, forward.z) * 180 / Math.PI:F1} zoom {Scenes.Rig.MainCamera.transform.localPosition.z:F2}";
    }

    /// <summary>
    /// This uses activeSelf, so an object under a hidden parent still reads "shown".
    /// </summary>
    private static string Shown(GameObject go) => go.activeSelf ? "shown" : "hidden";
}
