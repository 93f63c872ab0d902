/*
 * Builds each scene in code and records the objects that the host and tests read. Register maps
 * scene names to builder actions in SceneManager.scenes; a builder runs when its scene switches
 * in, after the old roots are destroyed. Make creates a GameObject with a parent and an active
 * state, and Spawn adds one component to a new object. Set writes private fields by reflection
 * where a scene file would supply serialized references. Fields that a scene does not rebuild keep
 * pointing at the previous scene's objects, which compare equal to null once destroyed.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds the four scenes from the game's classes, sets their serialized fields as the
/// scene loader does, and keeps what the commands drive. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    public const string First = "FirstScene";

    public static Image Bar;
    public static MenuManager Menu;
    public static Transform Showcase;
    public static GameManager Game;
    public static GameObject GamePanel, PausePanel;
    public static Animator PetAnimator;
    public static AudioSource Music;
    public static PetManager Pet;
    public static Image SleepBar, FoodBar, ToiletBar;
    public static MotherManager Mother;
    public static GameObject Bottle, Basket, Child, UseButton;
    public static Light RoomLight;
    public static readonly Dictionary<string, Collider> Triggers = new Dictionary<string, Collider>();
    public static CameraTransition Rig;
    public static EventSystem Events;

    public static void Register()
    {
        // FirstScene and LoadScene each give Bar a new bar, so Bar follows whichever loading
        // screen is current.
        SceneManager.scenes[First] = () =>
        {
            Spawn<AdManager>("AdManager");
            Set(Spawn<FirstLoadManager>("FirstLoadManager"), ("_loadImage", Bar = LoadBar()));
        };
        SceneManager.scenes["MenuScene"] = () =>
        {
            Menu = Spawn<MenuManager>("MenuManager");
            Spawn<AdManager>("AdManager");
            // The rotation point stays at the origin, and the camera starts 3 units in front of it
            // and 1 up.
            var showcase = Spawn<showcasecam>("ShowcaseCamera");
            showcase.rotationPoint = Make("ShowcasePoint").transform;
            Showcase = showcase.transform;
            Showcase.position = new Vector3(0, 1, -3);
        };
        SceneManager.scenes["LoadScene"] = () =>
            Set(Spawn<LoadManager>("LoadManager"), ("_loadImage", Bar = LoadBar()));
        SceneManager.scenes["GameScene"] = BuildGame;
    }

    private static void BuildGame()
    {
        GameObject pet = Make("Pet");
        pet.transform.position = new Vector3(1, 0, 2);
        // The Animator is added before PetManager, so it already exists when PetManager's Awake
        // runs inside AddComponent.
        PetAnimator = pet.AddComponent<Animator>();
        Pet = pet.AddComponent<PetManager>();
        Transform joint = pet.transform;
        // Each joint sits 0.5 above the one before, so with the pet at (1,0,2) the joints are Hips
        // (1,0.5,2), Spine (1,1,2) and Head (1,1.5,2).
        foreach (string name in new[] { "Hips", "Spine", "Head" })
        {
            joint = Spawn<VisualizeJoint>(name, joint).transform;
            joint.localPosition = new Vector3(0, 0.5f, 0);
        }

        GameObject manager = Make("GameManager");
        Music = manager.AddComponent<AudioSource>();
        Game = manager.AddComponent<GameManager>();
        // AddComponent has already run Awake by now, so Awake sees these fields unset. They are in
        // place before Start, which runs in the next frame.
        Set(Game, ("_gamePanel", GamePanel = Make("GamePanel")), ("_pausePanel", PausePanel = Make("PausePanel", active: false)),
            ("_animations", new[] { "Dance1", "Dance2", "Dance3" }),
            ("_musics", new[] { new AudioClip { name = "Track1" }, new AudioClip { name = "Track2" }, new AudioClip { name = "Track3" } }),
            ("_animator", PetAnimator));

        Set(Spawn<PetVitals>("PetVitals"), ("_sleep", SleepBar = Spawn<Image>("SleepBar")), ("_food", FoodBar = Spawn<Image>("FoodBar")),
            ("_toilet", ToiletBar = Spawn<Image>("ToiletBar")));

        GameObject mother = Make("Mother");
        mother.AddComponent<Collider>();
        Mother = mother.AddComponent<MotherManager>();
        // Bottle and Basket are hidden children of the mother, while Child and UseButton are
        // hidden root objects.
        Set(Mother, ("_bottle", Bottle = Make("Bottle", mother.transform, false)), ("_basket", Basket = Make("Basket", mother.transform, false)),
            ("_child", Child = Make("Child", active: false)), ("_triggerButton", UseButton = Make("UseButton", active: false)),
            ("_light", RoomLight = Spawn<Light>("RoomLight")));
        // These names are what the enter and exit commands look up.
        foreach (string name in new[] { "bottle", "vedro", "child", "turn" })
            Triggers[name] = Spawn<Collider>(name);

        Rig = Spawn<CameraTransition>("CameraRig");
        Rig.LookObject = pet.transform;
        Rig.MPivot = Make("Pivot", Rig.transform).transform;
        Rig.MainCamera = Spawn<Camera>("Main Camera", Rig.MPivot);
        // The camera starts at -6 along its pivot's z axis, and Program reports this value as the
        // zoom.
        Rig.MainCamera.transform.localPosition = new Vector3(0, 0, -6);
        Events = Spawn<EventSystem>("EventSystem");
    }

    private static Image LoadBar()
    {
        var bar = Spawn<Image>("LoadBar");
        bar.fillAmount = 0;
        return bar;
    }

    private static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    private static T Spawn<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// A name that matches no non-public instance field of the target's own type makes GetField
    /// return null, and SetValue then throws NullReferenceException.
    /// </summary>
    private static void Set(object target, params (string field, object value)[] fields)
    {
        foreach ((string field, object value) in fields)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
