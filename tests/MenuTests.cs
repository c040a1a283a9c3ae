/*
 * Checks scene changes, saved and live volumes, language choice and refill, touch control and
 * share links, mostly from the menu scene. Console output is captured where the StandIn engine
 * writes OpenURL calls, so the share links can be read back.
 */
using System.IO;
using System.Linq;
using Assets.Source.Scripts.SocialsTools;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TheLogoLoadsTheMenuItsStartLoadsTheGameAndHomeLoadsTheMenu()
    {
        Engine.LoadLevel(Scenes.Logo);
        Frames(1);
        // The logo moves on to the menu within one frame. The start button needs two frames to
        // load the game.
        Assert.Equal(Scenes.Menu, Application.loadedLevel);

        GameObject.Find("StartButton").GetComponent<Button>().onClick.Invoke();
        Frames(2);
        Assert.Equal(Scenes.Game, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("Spawn"));

        Find<MenuControl>("UI").goHome();
        Frames(1);
        Assert.Equal(Scenes.Menu, Application.loadedLevel);
    }

    [Fact]
    public void SavedVolumesGoOnTheSlidersAndTheMusicAndSoundPlayAtThem()
    {
        PlayerPrefs.SetFloat("VolumeMusic", 0.3f);
        Engine.LoadLevel(Scenes.Menu);
        Frames(2);
        // With no saved sound volume the slider starts at 0.5. The saved music volume of 0.3 goes
        // to the menu music.
        Assert.Equal(0.5f, Find<SetSystemPref>("Settings").VolumeSound.value);
        var music = Find<AudioMainMenu>("MenuMusic").Audio;
        Assert.Equal((0.3f, true, "menu_theme"), (music.volume, music.isPlaying, music.clip.name));

        Find<SetSystemPref>("Settings").VolumeMusic.value = 0.8f;
        Find<PreferencesTool>("Settings").SetGameSound(0.7f);
        // Moving the music slider changes the playing source at once, and the value is kept for
        // the game scene.
        Assert.Equal(0.8f, Camera.main.GetComponent<AudioSource>().volume);

        LoadGame(tutorialDone: true);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("VolumeMusic"));
        var battle = Find<AudioManager>("Music").Audio;
        Assert.Equal((0.8f, true, "battle_1"), (battle.volume, battle.isPlaying, battle.clip.name));
        Find<SetSystemPref>("Settings").VolumeMusic.value = 0.2f;
        Assert.Equal(0.2f, battle.volume);
        Camera.main.GetComponent<ShotAudio>().TouchSound();
        // The sound volume of 0.7 set in the menu reaches the UI touch sound and a newly placed
        // tower's source.
        Assert.Equal(0.7f, Camera.main.GetComponent<ShotAudio>().AudioUi.volume);
        PlaceOn(Prefab("GunTower"), 3, 3);
        Frames(1);
        Assert.Equal(0.7f, GameObject.Find("GunTower(Clone)").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void TheLanguageIsTheSystemsElseEnglishUnlessForced()
    {
        Engine.systemLanguage = SystemLanguage.Russian;
        Engine.LoadLevel(Scenes.Menu);
        Frames(1);
        Assert.Equal("Russian", LanguageManager.currentLang.name);
        Assert.StartsWith("Я держу", Find<Vocabulary>("Social").text[0]);

        Engine.systemLanguage = SystemLanguage.French;
        Engine.LoadLevel(Scenes.Menu);
        Frames(1);
        // French has no locale, so the choice falls back to English.
        Assert.Equal("English", LanguageManager.currentLang.name);

        Engine.systemLanguage = SystemLanguage.English;
        Engine.LoadLevel(Scenes.Menu);
        // ForceLanguage is set before the frame step, so it wins over the system's English.
        Find<SetSystemPref>("Settings").ForceLanguage = "Russian";
        Frames(1);
        Assert.Equal("Russian", LanguageManager.currentLang.name);

        new GameObject("LocaleTest").AddComponent<LocaleTest>();
        Frames(1);
        Assert.Equal("English", LanguageManager.currentLang.name);
    }

    [Fact]
    public void ASwitchedLanguageRefillsEveryLiveVocabulary()
    {
        LoadGame();
        var score = GameObject.Find("textScore").GetComponent<Text>();
        Assert.Equal("Your score: {0}", score.text);
        var hud = new GameObject("Hud");
        hud.AddComponent<GUIText>();
        hud.AddComponent<Vocabulary>().text = new string[1];
        var gone = new GameObject("Social").AddComponent<Vocabulary>();
        gone.text = new string[2];
        // The second vocabulary is destroyed before the switch and must not be refilled, so its
        // text stays null.
        Object.Destroy(gone.gameObject);
        Frames(1);

        LanguageManager.GetInstance().ChoseLang("Russian");
        Assert.Equal("Ваш счёт: {0}", score.text);
        Assert.Null(gone.text[0]);

        var test = ScriptableObject.CreateInstance<Language>();
        // Locale nodes are matched by object name, then by component: GUIText takes the GUIText
        // text, and Voc_0 fills text[0].
        test.xmlList = new[] { new TextAsset("<Locale><Hud><GUIText>Hi</GUIText><Voc_0>One</Voc_0></Hud></Locale>") { name = "common" } };
        LanguageManager.GetInstance().ChoseLang(test);
        Assert.Equal(("Hi", "One"), (hud.GetComponent<GUIText>().text, hud.GetComponent<Vocabulary>().text[0]));
        LanguageManager.GetInstance().ChoseLang("English");
    }

    [Fact]
    public void TouchControlTurnsTheCameraControllerOffAndOn()
    {
        LoadGame(tutorialDone: true);
        var menu = Find<MenuControl>("UI");

        menu.DisableTouchControl();
        Assert.False(Camera.main.GetComponent<CamController>().active);
        menu.EnableTouchControl();
        Assert.True(Camera.main.GetComponent<CamController>().active);
    }

    [Fact]
    public void SharingOpensTheAddressesWithTheTextAndWave()
    {
        PlayerPrefs.SetInt("WaveNumberSave", 7);
        Engine.LoadLevel(Scenes.Menu);
        Frames(1);
        var social = Find<Social>("Social");
        var output = new StringWriter();
        var console = System.Console.Out;
        // The StandIn engine writes each OpenURL call to the console, so the output is captured
        // and the original writer is restored in finally.
        System.Console.SetOut(output);
        try
        {
            social.TwShareWaveNumber();
            social.FbShareGameLink();
            social.VkShareWaveNumber();
        }
        finally { System.Console.SetOut(console); }

        var urls = output.ToString().Split('\n').Where(l => l.StartsWith("Application.OpenURL")).ToArray();
        // The tweet carries the saved wave number, 7.
        Assert.Contains("twitter.com/intent/tweet?text=I+held+the+base+until+wave+7.", urls[0]);
        Assert.Contains("&related=%40SampleStudioPage&lang=ru", urls[0]);
        Assert.Contains("facebook.com/dialog/feed?app_id=", urls[1]);
        Assert.Contains("description=I+am+holding+the+line.+Join+me!", urls[1]);
        Assert.EndsWith("vk.com/samplestudiopage", urls[2].Trim());
    }
}
