/*
 * xUnit tests that drive the game through Program's command helpers and the engine stubs. They
 * check the scene flow, ad calls, needs bars, the mother's actions, camera controls and gizmos
 * against exact values. Each test calls Load first, which captures console output in a per-test
 * log, clears all live objects and loads one scene. Lines splits that log so logged ad and gizmo
 * calls can be compared. Parallel runs are turned off because the engine state is static and
 * shared between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    private readonly StringWriter _log = new StringWriter();

    // Starts from a freshly loaded scene, with nothing kept from another test and the output captured.
    private void Load(string scene)
    {
        Console.SetOut(_log);
        // Some tests switch to 0.005 s frames, so each test starts again from the 0.02 s step.
        PlayerLoop.frameTime = PlayerLoop.step;
        // This destroys even objects kept by DontDestroyOnLoad, because Destroy ignores the kept
        // flag.
        foreach (GameObject go in PlayerLoop.live.ToArray())
            UnityEngine.Object.Destroy(go);
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // Two frames: the first builds the scene at its end, and the second runs the new scripts'
        // Start.
        Program.Wait(0.04f);
    }

    private string[] Lines() => _log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// Fills are rounded to three places so they can be compared exactly.
    /// </summary>
    private static double[] Bars() =>
        new[] { Scenes.SleepBar.fillAmount, Scenes.FoodBar.fillAmount, Scenes.ToiletBar.fillAmount }.Select(fill => Math.Round(fill, 3)).ToArray();

    private static float Zoom => Scenes.Rig.MainCamera.transform.localPosition.z;

    /// <summary>
    /// This is the x of the rig's forward vector, 0 while the rig is unturned and positive after a
    /// positive drag.
    /// </summary>
    private static float Turn => (Scenes.Rig.transform.localRotation * new Vector3(0, 0, 1)).x;

    [Fact]
    public void SplashFillsForAboutTwoSecondsThenShowsAnAdAndOpensTheMenu()
    {
        Load(Scenes.First);
        Program.Wait(1);
        // After one second the bar is somewhere between 0.4 and 0.8, and no ad has been shown yet.
        Assert.InRange(Scenes.Bar.fillAmount, 0.4f, 0.8f);
        Assert.DoesNotContain("Appodeal: show interstitial", Lines());
        int frames = 0;
        for (; SceneManager.activeScene == Scenes.First; frames++)
            PlayerLoop.Frame();
        // Leaving the splash then takes another 40 to 100 frames, or 0.8 to 2 s, and ends with a
        // full bar and one interstitial.
        Assert.InRange(frames, 40, 100);
        Assert.Equal(1, Scenes.Bar.fillAmount);
        Assert.Contains("Appodeal: show interstitial", Lines());
    }

    [Fact]
    public void OneAdManagerInitializesAutoCachedInterstitialsShowsAdsAndResumes()
    {
        Load(Scenes.First);
        SceneManager.LoadScene("MenuScene");
        Program.Focus(false);
        // FirstScene and MenuScene each spawn an object named AdManager, yet only one may still be
        // live here.
        Assert.Single(PlayerLoop.live, go => go.name == "AdManager");
        Program.Tap("rewarded");
        Program.Tap("video");
        Program.Focus(true);
        // The log must match exactly: a single initialize and auto-cache, the two requested shows,
        // and one resume from the regained focus.
        Assert.Equal(new[]
        {
            "Appodeal: initialize interstitial for app key YOUR_APPODEAL_APP_KEY", "Appodeal: auto-cache interstitial on",
            "Appodeal: show rewarded video", "Appodeal: show non-skippable video", "Appodeal: resume",
        }, Lines());
    }

    [Fact]
    public void PlayOpensTheLoadingScreen()
    {
        Load("MenuScene");
        Assert.True(Program.Tap("play"));
        Assert.Equal("LoadScene", SceneManager.activeScene);
    }

    [Fact]
    public void LoadingScreenShowsAnAdAndItsBarFollowsTheLoadIntoTheGame()
    {
        Load("LoadScene");
        var fills = new List<double>();
        while (SceneManager.activeScene == "LoadScene")
        {
            // The bar is sampled before each frame and once more after the switch, so the list
            // shows every step it took.
            fills.Add(Math.Round(Scenes.Bar.fillAmount, 2));
            PlayerLoop.Frame();
        }
        fills.Add(Math.Round(Scenes.Bar.fillAmount, 2));
        Assert.Equal(new[] { 0, 0.3, 0.6, 0.9 }, fills);
        Assert.Equal("GameScene", SceneManager.activeScene);
        Assert.Equal(new[] { "Appodeal: show interstitial" }, Lines());
    }

    [Fact]
    public void GameButtonsPauseDanceWrapMusicBothWaysAndGoToTheMenu()
    {
        Load("GameScene");
        Program.Tap("pause");
        Assert.True(Scenes.PausePanel.activeSelf && !Scenes.GamePanel.activeSelf);
        Program.Tap("resume");
        Assert.True(Scenes.GamePanel.activeSelf && !Scenes.PausePanel.activeSelf);
        Program.Tap("dance", 2);
        Assert.Equal("Dance3", Scenes.PetAnimator.state);
        var tracks = new List<string>();
        foreach (string button in new[] { "next", "prev", "prev", "next" })
        {
            Program.Tap(button);
            tracks.Add(Scenes.Music.clip.name);
        }
        // Starting from Track1, next goes to Track2, and two prevs wrap back to Track3. A final
        // next wraps forward to Track1.
        Assert.Equal(new[] { "Track2", "Track1", "Track3", "Track1" }, tracks);
        Program.Tap("music");
        Assert.False(Scenes.Music.isPlaying);
        Program.Tap("music");
        Assert.True(Scenes.Music.isPlaying);
        Program.Tap("menu");
        Assert.Equal("MenuScene", SceneManager.activeScene);
        Assert.Equal(new[] { "Appodeal: show interstitial", "Appodeal: show interstitial" }, Lines());
    }

    [Fact]
    public void NeedsStartFullDrainEachSecondAndReportTheirPet()
    {
        Load("GameScene");
        Program.Wait(1);
        // Each need drops by 1 of 100 per second, which shows as 0.01 on the bars.
        Assert.Equal(new[] { 0.99, 0.99, 0.99 }, Bars());
        PlayerLoop.frameTime = 0.005f;
        Program.Wait(1);
        // At 0.005 s frames, another second still drains 0.01, so the drain follows time rather
        // than the frame count.
        Assert.Equal(new[] { 0.98, 0.98, 0.98 }, Bars());
        bool destroyed = false;
        // The scene switch destroys the pet, and that must raise OnDestroyPet.
        Scenes.Pet.OnDestroyPet += pet => destroyed = true;
        SceneManager.LoadScene("MenuScene");
        PlayerLoop.Frame();
        Assert.True(destroyed);
    }

    [Fact]
    public void NeedsClampToZeroAndMaxAndIgnoreChangesUnderAHundredth()
    {
        Load("GameScene");
        var foods = new List<float>();
        Scenes.Pet.OnChangeFood += foods.Add;
        Scenes.Pet.AddFood(0.005f);
        Scenes.Pet.AddFood(50);
        Scenes.Pet.AddFood(-500);
        // The 0.005 change is not reported. +50 is reported as the clamped 100, and -500 as the
        // clamped 0.
        Assert.Equal(new[] { 100f, 0f }, foods);
    }

    [Fact]
    public void BarsShowNeedOverMaxAndLetGoOfADestroyedPet()
    {
        Load("GameScene");
        Scenes.Pet.AddSleep(-25);
        Scenes.Pet.AddFood(-50);
        Scenes.Pet.AddToilet(-75);
        // Each bar shows its need over 100, so -25, -50 and -75 read 0.75, 0.5 and 0.25.
        Assert.Equal(new[] { 0.75, 0.5, 0.25 }, Bars());
        PetManager pet = Scenes.Pet;
        UnityEngine.Object.Destroy(pet.gameObject);
        pet.AddFood(50);
        // Once the pet is destroyed, its food change no longer reaches the bar.
        Assert.Equal(0.5, Bars()[1]);
        Image oldFood = Scenes.FoodBar;
        Load("GameScene");
        // The old scene's bar keeps its last value after a reload, because the new pet drives only
        // the new bars.
        Assert.Equal(0.5, Math.Round(oldFood.fillAmount, 3));
    }

    [Fact]
    public void MotherShowsUseInTriggersPicksUpTheBottleAndSwitchesTheLight()
    {
        Load("GameScene");
        Assert.False(Scenes.UseButton.activeSelf);
        Program.Walk(true, "bottle");
        Assert.True(Scenes.UseButton.activeSelf);
        Program.Tap("use");
        Assert.True(Scenes.Bottle.activeSelf);
        Program.Walk(true, "turn");
        Program.Tap("use");
        Assert.False(Scenes.RoomLight.enabled);
        Scenes.Pet.AddSleep(-50);
        Program.Wait(1);
        // With the light off, sleep rises instead of draining: from about 0.5 it reaches 0.59
        // after one second.
        Assert.Equal(0.59, Bars()[0]);
    }

    [Fact]
    public void AtTheChildTheBottleGoesBeforeTheBasketThenPetAndChildSwapAndLeavingHidesUse()
    {
        Load("GameScene");
        Scenes.Pet.AddFood(-50);
        Scenes.Pet.AddToilet(-50);
        foreach (string trigger in new[] { "bottle", "vedro", "child" })
        {
            Program.Walk(true, trigger);
            Program.Tap("use");
        }
        Assert.True(Scenes.Basket.activeSelf && !Scenes.Bottle.activeSelf);
        // After the three uses, food has risen from about 0.5 to 0.799, and toilet has not yet
        // changed.
        Assert.Equal(new[] { 0.799, 0.499 }, Bars()[1..]);
        Program.Tap("use");
        // The next use at the child is the basket, which raises toilet by about the same 30
        // points.
        Assert.Equal(0.798, Bars()[2]);
        Program.Tap("use");
        // A third use swaps them, so the child is shown and the pet hidden.
        Assert.True(Scenes.Child.activeSelf && !Scenes.Pet.gameObject.activeSelf);
        Program.Walk(false, "child");
        Assert.False(Scenes.UseButton.activeSelf);
    }

    [Fact]
    public void RigStartsOnThePetDragTurnsItAndPinchZooms()
    {
        Load("GameScene");
        Assert.Equal(Scenes.Pet.transform.position, Scenes.Rig.transform.position);
        Program.Drag(100, false);
        Assert.InRange(Turn, 0.1f, 0.5f);
        Program.Pinch(100);
        // A 100 px pinch moves the camera from -6 to -5.
        Assert.Equal(-5, Zoom, 0.001);
        float turned = Turn;
        PlayerLoop.frameTime = 0.005f;
        Program.Drag(-100, false);
        // With 0.005 s frames, a drag back still turns the rig the other way.
        Assert.True(Turn < turned);
    }

    [Fact]
    public void DragFromUIOrWithASelectionTurnsNothingAndZoomStopsAtItsLimits()
    {
        Load("GameScene");
        Program.Drag(100, true);
        Scenes.Events.currentSelectedGameObject = Scenes.GamePanel;
        Program.Drag(100, false);
        // Neither a drag that starts over UI nor one made while a UI object is selected turns the
        // rig at all.
        Assert.Equal(0, Turn);
        Program.Pinch(1000);
        // A large pinch stops near -4, and a large opposite pinch stops near -8.
        Assert.InRange(Zoom, -4f, -3.9f);
        Program.Pinch(-1000);
        Assert.InRange(Zoom, -8.1f, -8f);
    }

    [Fact]
    public void ShowcaseCameraOrbitsItsPointAtTwentyDegreesASecond()
    {
        Load("MenuScene");
        Vector3 before = Scenes.Showcase.position;
        Program.Wait(1);
        Vector3 after = Scenes.Showcase.position;
        // After one second the camera has orbited 20 degrees about the vertical axis and stayed at
        // the same height.
        Assert.Equal(20, (Math.Atan2(after.x, after.z) - Math.Atan2(before.x, before.z)) * 180 / Math.PI, 0.01);
        Assert.Equal(before.y, after.y, 0.001);
    }

    [Fact]
    public void JointsDrawRedSpheresAndLinesToDirectChildrenOnly()
    {
        Load("GameScene");
        Program.Gizmos();
        // Each joint draws a sphere, and a line goes only to its direct child. So Hips draws no
        // line to Head, and Head, which has no children, draws no line at all.
        Assert.Equal(new[]
        {
            "gizmo sphere RGBA(1, 0, 0, 1) at (1.00, 0.50, 2.00) radius 0.01",
            "gizmo line RGBA(1, 0, 0, 1) from (1.00, 0.50, 2.00) to (1.00, 1.00, 2.00)",
            "gizmo sphere RGBA(1, 0, 0, 1) at (1.00, 1.00, 2.00) radius 0.01",
            "gizmo line RGBA(1, 0, 0, 1) from (1.00, 1.00, 2.00) to (1.00, 1.50, 2.00)",
            "gizmo sphere RGBA(1, 0, 0, 1) at (1.00, 1.50, 2.00) radius 0.01",
        }, Lines());
    }
}
