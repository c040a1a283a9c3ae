using System;
using System.IO;
using System.Linq;
using Assets.Source.Scripts.HelpTools;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Loads the logo scene and runs the frame loop at 30 frames a second of game time, with a pretend
/// player; prints one line per game second. Usage: [--seconds N] [--data DIR]
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 30;

    public static int Main(string[] args)
    {
        float seconds = 60;
        string data = "example-data";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seconds") seconds = float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
            else if (args[i] == "--data") data = args[i + 1];
            else { Console.Error.WriteLine("usage: [--seconds N] [--data DIR]"); return 2; }
        }

        Engine.Reset(Path.GetFullPath(data));
        Scenes.Register();
        Engine.LoadLevel(Scenes.Logo);
        var player = new PretendPlayer();
        for (int frame = 1; frame <= seconds * 30; frame++)
        {
            player.Act();
            Engine.Frame(FrameTime);
            if (frame % 30 == 0) Console.WriteLine(Report(frame / 30));
        }
        Engine.Quit();
        return 0;
    }

    public static string Report(int second)
    {
        var playerObject = GameObject.Find("Player");
        var baseObject = GameObject.Find("Base");
        if (playerObject == null || baseObject == null) return string.Format("t={0}s level={1}", second, Application.loadedLevel);
        var player = playerObject.GetComponent<Player>();
        return string.Format("t={0}s wave={1} creeps={2} towers={3} base={4} experience={5} nanometal={6}",
            second, PlayerPrefs.GetInt("WaveNumber"), CreepsStore.Creeps.Count(c => c.Go != null && c.Go.activeSelf),
            TowersStore.Towers.Count, baseObject.GetComponent<Base>().health,
            player.GetBalance(Currency.Experience), player.GetBalance(Currency.Nanometal));
    }
}

/// <summary>
/// Taps through the logo, the menu's Start and the tutorial's dialogs, and drags the gun from its shop
/// button onto cell (3,4) when the tutorial asks for it. Act is called before each frame.
/// </summary>
public class PretendPlayer
{
    int menuFrames, wait;
    int dragStep = -1;
    bool released = true;

    public static Vector3 ScreenOf(Position2 cell) => Camera.main.WorldToScreenPoint(PositionTools.PositionToWorld(cell, 0));

    public void Act()
    {
        if (!released)
        {
            HostInput.MouseUp(Input.mousePosition);
            released = true;
            return;
        }
        if (wait > 0) { wait--; return; }
        if (Application.loadedLevel == Scenes.Menu && ++menuFrames == 15)
            GameObject.Find("StartButton").GetComponent<Button>().onClick.Invoke();
        if (Application.loadedLevel != Scenes.Game) return;

        var tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();
        if (dragStep >= 0) Drag();
        else if (tutorial.activDialog) Tap(new Vector3(20, 20, 0));
        else if (tutorial.arrowGun) dragStep = 0;
    }

    void Tap(Vector3 screen)
    {
        HostInput.MouseDown(screen);
        released = false;
        wait = 10;
    }

    /// <summary>As the shop button's EventTrigger passes a drag on: down, moves, up; the button is selected meanwhile.</summary>
    void Drag()
    {
        var button = GameObject.Find("GunButton");
        var shopButton = button.GetComponent<BuyAndPlaceButton>();
        Vector3 target = ScreenOf(new Position2(3, 4));
        switch (dragStep++)
        {
            case 0:
                EventSystem.current.currentSelectedGameObject = button;
                HostInput.MouseDown(new Vector3(100, 20, 0));
                shopButton.OnControlDown();
                shopButton.OnControlMove();
                break;
            case 1:
            case 2:
                HostInput.MouseMove(Vector3.Lerp(new Vector3(100, 20, 0), target, dragStep / 3f));
                shopButton.OnControlMove();
                break;
            default:
                HostInput.MouseUp(target);
                shopButton.OnControlUp();
                EventSystem.current.currentSelectedGameObject = null;
                dragStep = -1;
                wait = 10;
                break;
        }
    }
}
