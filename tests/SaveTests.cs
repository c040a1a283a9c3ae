/*
 * Runs whole-game scenarios around persistence. A built-up game is saved and reloaded, a wave
 * change saves the game by itself, and a defeat or a LetDown call clears the saved progress. Each
 * test starts from LoadGame and drives the game through taps, drags and sent messages. It then
 * checks PlayerPrefs keys, the save files at ws_Path and fbWs_Path, and the objects that come
 * back. The 90 experience that several asserts expect is the balance a fresh game starts with.
 */
using System.IO;
using System.Linq;
using Assets.Source.Scripts.HelpTools;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void SaveGameThenLoadGameGivesBackTowersBoostsAndSkillButtons()
    {
        LoadGame(tutorialDone: true);
        // SetBalance adds to the balance rather than replacing it, as the shop tests show with 40
        // plus 100 giving 140, so 190 is available here.
        Player.SendMessage("SetBalance", new Message(null, new Sum(100, Currency.Experience)));
        Drag(Find<BuyAndPlaceButton>("GunButton"), 6, 2);
        var tower = TowersStore.Towers[0];
        // The tower's cell is tapped first, as a player would before pressing Upgrade in its menu.
        Tap(ScreenOf(6, 2));
        tower.transform.Find("Menu").Find("MenuPanel").Find("Upgrade").GetComponent<UpgradeButton>().OnControlUp();
        Drag(Find<BuyAndHoldButton>("ToxicButton"), 2, 6);
        Seconds(3);
        Find<BuySkillButton>("PowerSkillButton").OnControlUp();
        // A structure stands on (8,6) when the game is saved, yet the tower store must hold only
        // the gun after the reload.
        PlaceOn(TestTowers.Blank<Structure>("Structure", 0).gameObject, 8, 6);
        Find<SaveLoad>("GameManager").SaveGame();

        LoadGame(tutorialDone: true);

        var back = TowersStore.Towers.Single().GetComponent<BaseTower>();
        Assert.Equal(PositionTools.PositionToWorld(new Position2(6, 2), 0), back.transform.position);
        // The expected 3.4 is the 2.4 that an upgrade gives in the shop tests plus the 1 that a
        // single power skill buy adds. Cost 70 is the upgraded price.
        Assert.Equal((2, 3.4f, 70f), (back.level, back.attackPower, back.GetComponent<ShopItem>().cost));
        Assert.True(Const.GroundArray[6, 2]);
        var boost = BoostsStore.boosts.Single().GetComponent<Boost>();
        // Three seconds passed before saving, so about 5 seconds of boost life left means the
        // timer resumes rather than restarts. Precision 1 allows some frame drift.
        Assert.Equal(5f, boost.deathTime - Time.time, 1);
        Assert.Equal(1, Find<BuySkillButton>("PowerSkillButton").buyCount);
        Assert.True(Find<BuyAndHoldButton>("ToxicButton").locked);
    }

    [Fact]
    public void TheGameSavesItselfWhenTheOldestLiveWaveChanges()
    {
        LoadGame();
        GameObject.Find("Spawn").SendMessage("SendNextWave");
        Frames(2);

        Assert.Equal(1, PlayerPrefs.GetInt("WaveNumberSave"));
        Assert.True(File.Exists(Find<SaveLoad>("GameManager").ws_Path));
        // Prefs are also written to a text file under persistentDataPath.
        Assert.Contains("WaveNumberSave", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
        Assert.Equal(90f, PlayerPrefs.GetFloat("Experiance"));
    }

    [Fact]
    public void DefeatShowsTheScoreThenResetsTheWavesGrantsTheBonusAndTheNewGameRuns()
    {
        LoadGame(tutorialDone: true);
        Find<SaveLoad>("GameManager").SaveGame();
        var baseObject = GameObject.Find("Base");
        baseObject.SendMessage("SetDamage", new Message(null, 100f));
        Frames(1);

        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.Find("gp").activeSelf);
        // Five taps step past the defeat dialogs to the finish panel.
        for (int i = 0; i < 5; i++) Tap(new Vector3(20, 20, 0));
        Assert.True(GameObject.Find("finishGamePanel").activeSelf);
        Assert.Equal("Your score: 10", GameObject.Find("textScore").GetComponent<UnityEngine.UI.Text>().text);
        Tap(new Vector3(20, 20, 0));

        Assert.Equal(0, PlayerPrefs.GetInt("WaveNumberSave"));
        Assert.Equal(0, PlayerPrefs.GetInt("BonusEx"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.False(File.Exists(Find<SaveLoad>("GameManager").ws_Path));
        // The score of 10 is paid as bonus experience on top of the 90 of a new game, and BonusEx
        // is cleared once it is paid.
        Assert.Equal(10f + 90, Experience);
        Seconds(5);
        Assert.Equal(1f, Time.timeScale);
        // The new game runs: time flows again, and a pooled creep has walked past x = 1.
        Assert.True(Active("FatmanPool")[0].transform.position.x > 1);
    }

    [Fact]
    public void LetDownResetsEverythingAndReloadsTheGame()
    {
        PlayerPrefs.SetInt("WaveNumberSave", 3);
        PlayerPrefs.SetFloat("Experiance", 400);
        LoadGame();
        Find<SaveLoad>("GameManager").SaveGame();

        Find<ScriptAction>("GameManager").LetDown();
        Frames(1);

        Assert.Equal(0, PlayerPrefs.GetInt("WaveNumberSave"));
        // The 400 experience key is deleted, so the balance falls back to 90.
        Assert.False(PlayerPrefs.HasKey("Experiance"));
        Assert.False(File.Exists(Find<SaveLoad>("GameManager").ws_Path));
        Assert.False(File.Exists(Find<SaveLoad>("GameManager").fbWs_Path));
        Assert.Equal(90f, Experience);
    }
}
