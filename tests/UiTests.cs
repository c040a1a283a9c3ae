/*
 * Drives interface pieces directly and through HostInput's simulated mouse, scroll and touches. It
 * covers game speed, panels and dialogs, tooltip fading, keeping panels inside their parent,
 * camera zoom and pan, pinch handling, the tutorial queue, value readouts, and grid gizmos. Many
 * components are built on fresh GameObjects and given a frame to start before they are driven.
 * Touch support is switched on and off to choose which input path a tap takes.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiTests : GameTest
{
    [Fact]
    public void ControlsPauseAndDoubleTheSpeedUpToItsMaximumWhichTurnsTheSpeedUpIconOff()
    {
        LoadGame(tutorialDone: true);
        var controls = Find<Controls>("Controls");
        var icon = new GameObject("SpeedUp");
        icon.AddComponent<Button>();
        icon.AddComponent<SpeedUpIcon>();
        Frames(1);

        // Three doublings go 1, 2, 4, and 4 is expected to be the ceiling, where the icon stops
        // being interactable.
        controls.SpeedUp();
        controls.SpeedUp();
        controls.SpeedUp();
        Frames(1);
        Assert.Equal(4f, Time.timeScale);
        Assert.False(icon.GetComponent<Button>().interactable);

        // Pausing sets 0, and resuming returns to 1 rather than the earlier 4, which re-enables
        // the icon.
        controls.PlayPause();
        Assert.Equal(0f, Time.timeScale);
        controls.PlayPause();
        Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(icon.GetComponent<Button>().interactable);
    }

    [Fact]
    public void PanelsShowAndHideButNotWhilePausedUnlessTheyIgnoreTheTimeScale()
    {
        LoadGame(tutorialDone: true);
        var menu = Find<MenuControl>("UI");
        var pause = GameObject.Find("UI").transform.Find("PausePanel").gameObject;
        // Hiding the game controls brings up the pause panel, and a later Switch on it leaves it
        // shown.
        menu.HideGameControls();
        Assert.True(pause.activeSelf);
        menu.ActiveGameControls();
        menu.Switch(pause);
        Assert.True(pause.activeSelf);

        var gunButton = Find<BuyAndPlaceButton>("GunButton");
        // A press and release without a move opens the item's info panel instead of dragging.
        gunButton.OnControlDown();
        gunButton.OnControlUp();
        Assert.True(GameObject.Find("Shop").transform.Find("GunInfo").gameObject.activeSelf);

        // The null entry is dropped on start, leaving 2 targets, and hideOnStart hides them.
        var targets = new List<GameObject> { new GameObject("A"), new GameObject("B"), null };
        var array = new GameObject("Array").AddComponent<ShowHideArray>();
        array.targets = targets;
        array.hideOnStart = true;
        array.ignoreTimeScale = false;
        Frames(1);
        Assert.Equal(2, array.targets.Count);
        Assert.False(targets[0].activeSelf);

        array.Switch();
        Assert.True(targets[0].activeSelf && targets[1].activeSelf);
        // While paused, an array that does not ignore the time scale ignores Switch, so the
        // targets stay visible.
        Find<Controls>("Controls").Pause();
        array.Switch();
        Assert.True(targets[0].activeSelf);

        var dialog = new GameObject("Dialog").AddComponent<Dialog>();
        dialog.canvas = new GameObject("Canvas");
        dialog.messageText = new GameObject("Message").AddComponent<Text>();
        // The message set before Hide is still shown after Show.
        dialog.textMessage("Sure?");
        dialog.Hide();
        Assert.False(dialog.canvas.activeSelf);
        dialog.Show();
        Assert.Equal((true, "Sure?"), (dialog.canvas.activeSelf, dialog.messageText.text));
    }

    [Fact]
    public void ATooltipShowsThenFadesAway()
    {
        LoadGame(tutorialDone: true);
        var fader = new GameObject("Tooltip").AddComponent<TooltipFader>();
        fader.FadePanel = new GameObject("Fade").AddComponent<Image>();
        fader.speed = 1;

        // Opening sets alpha to 1. At speed 1 the panel is partly faded after 1 second and
        // deactivated by 6 seconds.
        fader.openTooltip();
        Assert.True(fader.FadePanel.gameObject.activeSelf);
        Assert.Equal(1f, fader.FadePanel.color.a);
        Seconds(1);
        Assert.True(fader.FadePanel.gameObject.activeSelf);
        Assert.InRange(fader.FadePanel.color.a, 0.1f, 0.9f);
        Seconds(5);
        Assert.False(fader.FadePanel.gameObject.activeSelf);
    }

    [Fact]
    public void APanelIsMovedBackInsideItsParentOrMirroredAtTheEdge()
    {
        LoadGame(tutorialDone: true);
        // The parent, 200 wide, spans -100 to 100. The panel, 60 wide on a centre pivot at -80,
        // reaches -110, so it is pushed in to -70, where its left edge meets -100.
        var parent = new GameObject("Canvas", typeof(RectTransform));
        ((RectTransform)parent.transform).sizeDelta = new Vector2(200, 200);
        var panel = new GameObject("Panel", typeof(RectTransform));
        panel.transform.parent = parent.transform;
        var rect = (RectTransform)panel.transform;
        rect.sizeDelta = new Vector2(60, 40);
        rect.anchoredPosition = new Vector2(-80, 0);
        panel.AddComponent<FitIntoParent>();
        Frames(1);
        Assert.Equal(-70f, rect.anchoredPosition.x);

        var flip = new GameObject("Flip", typeof(RectTransform));
        flip.transform.parent = parent.transform;
        var flipRect = (RectTransform)flip.transform;
        // With a left pivot at 90 and the default width of 100, the panel runs past the parent's
        // edge at 100. Mirror turns it round so its right axis points along -x.
        flipRect.pivot = new Vector2(0, 0.5f);
        flipRect.anchoredPosition = new Vector2(90, 0);
        flip.AddComponent<FitIntoParent>().fitMode = FitIntoParent.FitMode.Mirror;
        Frames(2);
        Assert.Equal(-1f, flipRect.right.x, 3);
    }

    [Fact]
    public void TheCameraControllerZoomsPansWithinItsRangeAndATapSendsShow()
    {
        LoadGame(tutorialDone: true);
        var camera = Camera.main;
        // Scrolling by -2 takes the field of view from 60 to 58, and the later scroll of 5 stops
        // at 60.
        HostInput.Scroll(-2);
        Frames(1);
        Assert.Equal(58f, camera.fieldOfView, 3);

        Vector3 start = camera.transform.position;
        // Dragging the mouse 10 pixels left pans the camera right by less than one unit.
        HostInput.MouseDown(new Vector3(600, 300, 0));
        Frames(1);
        HostInput.MouseMove(new Vector3(590, 300, 0));
        Frames(1);
        HostInput.MouseUp(new Vector3(590, 300, 0));
        Frames(1);
        Assert.True(camera.transform.position.x > start.x);
        Assert.True(camera.transform.position.x - start.x < 1);

        var tower = PlaceOn(Prefab("GunTower"), 6, 2);
        var panel = tower.transform.Find("Menu").Find("MenuPanel").gameObject;
        Frames(1);
        HostInput.touchSupported = true;
        // The fingers move apart from 200 to 210 pixels, which must narrow the view.
        HostInput.Touches(Finger(0, 500), Finger(1, 700));
        Frames(1);
        HostInput.Touches(Finger(0, 495), Finger(1, 705));
        Frames(1);
        Assert.True(camera.fieldOfView < 58);
        // Lifting one finger of a pinch over the tower must not count as a tap, so the menu stays
        // closed.
        HostInput.Touches(new Touch { fingerId = 1, position = ScreenOf(6, 2), phase = TouchPhase.Ended });
        Frames(1);
        Assert.False(panel.activeSelf);

        // Both fingers of a pinch lift in one frame; a new single touch is a tap again.
        HostInput.Touches(Finger(0, 500), Finger(1, 700));
        Frames(1);
        HostInput.Touches(Finger(0, 505), Finger(1, 695));
        Frames(1);
        HostInput.Touches(Finger(0, 505, TouchPhase.Ended), Finger(1, 695, TouchPhase.Ended));
        Frames(1);
        HostInput.Touches(new Touch { fingerId = 2, position = ScreenOf(6, 2), phase = TouchPhase.Began });
        Frames(1);
        HostInput.Touches(new Touch { fingerId = 2, position = ScreenOf(6, 2), phase = TouchPhase.Ended });
        Frames(1);
        Assert.True(panel.activeSelf);
        // The menu is closed again so the final tap has to reopen it.
        tower.transform.Find("Menu").GetComponent<ShowHide>().Hide();

        // Zooming fully out restores 60 and the starting position, and a mouse tap still opens the
        // menu.
        HostInput.Scroll(5);
        Frames(1);
        Assert.Equal((60f, start), (camera.fieldOfView, camera.transform.position));
        Tap(ScreenOf(6, 2));
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void TheRayCasterPinchNarrowsAPerspectiveViewAndATapSendsSwitch()
    {
        LoadGame(tutorialDone: true);
        // The camera controller is disabled so that only RayCaster handles input.
        Camera.main.GetComponent<CamController>().enabled = false;
        Camera.main.gameObject.AddComponent<RayCaster>();
        Frames(1);
        HostInput.touchSupported = true;
        var fields = new List<float>();
        // The finger spread grows through 100, 200, 300 and 400 pixels around x = 600. Each step
        // must lower the field of view, and the assert message lists the values if it does not.
        for (int d = 100; d <= 400; d += 100)
        {
            HostInput.Touches(Finger(0, 600 - d / 2), Finger(1, 600 + d / 2));
            Frames(1);
            fields.Add(Camera.main.fieldOfView);
        }
        Assert.True(fields.Zip(fields.Skip(1), (a, b) => b < a).All(x => x), string.Join(" ", fields));

        var menu = PlaceOn(Prefab("GunTower"), 6, 2).transform.Find("Menu").GetComponent<ShowHideWithProjector>();
        Frames(1);
        // Touch is turned off so that Tap goes through the mouse path.
        HostInput.touchSupported = false;
        Tap(ScreenOf(6, 2));
        Assert.True(menu.target.activeSelf);
    }

    /// <summary>
    /// Builds a touch at height 300 whose phase defaults to Moved, so a pinch is described by
    /// positions alone.
    /// </summary>
    static Touch Finger(int id, float x, TouchPhase phase = TouchPhase.Moved) => new Touch { fingerId = id, position = new Vector2(x, 300), phase = phase };

    [Fact]
    public void TheTutorialQueuesItsDialogsAndArrowsThroughTaps()
    {
        // Without tutorialDone the tutorial starts: its first dialog is shown and the shop locks
        // are active.
        LoadGame();
        var tutorial = Find<Tutorial>("Tutorial");
        Assert.True(GameObject.Find("dp1").activeSelf);
        Assert.True(GameObject.Find("RocketLock").activeSelf && GameObject.Find("OilLock").activeSelf);
        // Taps at the screen corner advance the queued dialogs and arrows.
        Tap(new Vector3(20, 20, 0));
        Assert.True(GameObject.Find("p1").activeSelf);
        Tap(new Vector3(20, 20, 0));
        Assert.NotNull(GameObject.Find("targetGun"));

        // Action_3 and ActionAfterShop jump to later stages, and the tap counts are the ones each
        // stage's queue needs before its arrows appear.
        tutorial.Action_3();
        for (int i = 0; i < 6; i++) Tap(new Vector3(20, 20, 0));
        Assert.NotNull(GameObject.Find("targetMenu"));
        Assert.NotNull(GameObject.Find("targetShop"));

        tutorial.cancelArrowsMenu();
        tutorial.ActionAfterShop();
        for (int i = 0; i < 3; i++) Tap(new Vector3(20, 20, 0));
        Assert.NotNull(GameObject.Find("targetBoost_1"));
        // The oil lock is gone by the boost stage, and one more tap clears the boost arrow.
        Assert.Null(GameObject.Find("OilLock"));
        Tap(new Vector3(20, 20, 0));
        Assert.Null(GameObject.Find("targetBoost_1"));
    }

    [Fact]
    public void ReadoutsShowTheirValues()
    {
        LoadGame(tutorialDone: true);
        var gun = PlaceOn(Prefab("GunTower"), 6, 2);
        // An interval of 0.5 is what the attack speed readout shows as 2.
        gun.GetComponent<BaseTower>().attackInterval = 0.5f;
        var ui = GameObject.Find("UI").transform;
        // Builds each readout on a hidden object, so its Text, source and settings are in place
        // before it is activated.
        T Show<T>(string text, System.Action<T> setup = null) where T : Display
        {
            var label = Scenes.Hidden(typeof(T).Name, ui);
            label.AddComponent<Text>().text = text;
            var display = label.AddComponent<T>();
            display.source = gun;
            setup?.Invoke(display);
            label.SetActive(true);
            return display;
        }
        Show<DisplayLevel>("");
        Show<DisplayPower>("Power {0}");
        Show<DisplayRadius>("");
        Show<DisplayAttackSpeed>("");
        // DisplayAnyVar reads ShopItem.salePercentValue by name, and 50 is expected.
        Show<DisplayAnyVar>("", d => { d.className = "ShopItem"; d.fieldName = "salePercentValue"; });
        Show<DisplayBuyCount>("", d => d.source = GameObject.Find("GunButton"));
        var score = Show<DisplayWaveByMessage>("Score {0}");
        var scoreDisplay = new GameObject("Score").AddComponent<ScoreDisplay>();
        scoreDisplay.textGO = score.gameObject;
        var creep = GameObject.Find("FatmanPool").transform.GetChild(0).gameObject;
        creep.SetActive(true);
        creep.SendMessage("Place");
        var bar = Scenes.Hidden("HealthBar", ui);
        bar.AddComponent<Image>();
        // A health of 0.75 out of the 3 a fresh creep has fills the bar to 0.25.
        bar.AddComponent<HealthBar>().source = creep;
        bar.SetActive(true);
        creep.GetComponent<Unit>().health = 0.75f;

        // The drag gives the gun button one buy and spends 50 of 90, so the balance reads 40.
        Drag(Find<BuyAndPlaceButton>("GunButton"), 8, 2);
        scoreDisplay.SendMessage("SetScore", 40);
        Frames(1);

        string Text(string name) => ui.Find(name).GetComponent<Text>().text;
        Assert.Equal(("1", "Power 2", "2", "2", "50", "1"), (Text("DisplayLevel"), Text("DisplayPower"), Text("DisplayRadius"), Text("DisplayAttackSpeed"), Text("DisplayAnyVar"), Text("DisplayBuyCount")));
        Assert.Equal(("Score 40", "Wave 1", "40", "20"), (Text("DisplayWaveByMessage"), Text("WaveReadout"), Text("BalanceReadout"), Text("BaseHealthReadout")));
        Assert.Equal(0.25f, bar.GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void TheGridDrawsItsCellBordersAndTheDebugLabelShowsText()
    {
        LoadGame(tutorialDone: true);

        var lines = Engine.DrawGizmos();

        // There are 16 lines one way and 10 the other. The line at x = 15 runs from z 0 to 9 just
        // above the ground.
        Assert.Equal(16 + 10, lines.Count);
        Assert.Contains((new Vector3(15, 0.01f, 0), new Vector3(15, 0.01f, 9)), lines);
        var debug = new GameObject("Debug");
        debug.AddComponent<Text>();
        debug.AddComponent<GUIDebug>().Log("hello");
        Assert.Equal("hello", debug.GetComponent<Text>().text);
    }
}
