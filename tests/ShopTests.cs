/*
 * Exercises the shop through its buttons. It covers placing towers by drag, refunds on blocked
 * cells, boost lock timers, the tower menu with its upgrade and sell, replacing a structure,
 * nanometal unlocks, skills and buy limits, and price display. Each test loads a finished-tutorial
 * game with 90 experience and checks the balance, TowersStore, BoostsStore and Const.GroundArray
 * after each action. The expected balances are traced from that 90 through each purchase.
 */
using System.Linq;
using Assets.Source.Scripts.HelpTools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void DraggingTheGunOntoAFreeCellShowsTheRangeAndTheGridThenPlacesItButNotOnATakenCell()
    {
        LoadGame(tutorialDone: true);
        var projector = Find<Projector>("AttackField");
        bool green = false, gridShown = false;

        // The callback runs while the drag is still over the cell, so it can see the projector and
        // grid that vanish on drop.
        Drag(Find<BuyAndPlaceButton>("GunButton"), 4, 1, () =>
        {
            // Green marks an allowed cell, and 2.5 is the projector size expected for the gun's
            // range.
            green = projector.material.color == Color.green && projector.orthoGraphicSize == 2.5f;
            gridShown = Camera.main.GetComponent<gridOverlay>().showMain;
        });

        Assert.True(green && gridShown);
        Assert.False(Camera.main.GetComponent<gridOverlay>().showMain);
        Assert.True(Const.GroundArray[4, 1]);
        Assert.Single(TowersStore.Towers);
        // 90 minus the gun's price of 50 leaves 40.
        Assert.Equal(40f, Experience);
        Assert.Equal(50f, TowersStore.Towers[0].GetComponent<ShopItem>().cost);

        Player.SendMessage("SetBalance", new Message(null, new Sum(100, Currency.Experience)));
        // The cell is now taken, so no second tower is built and the 140 balance stays untouched.
        Drag(Find<BuyAndPlaceButton>("GunButton"), 4, 1);
        Assert.Single(TowersStore.Towers);
        Assert.Equal(140f, Experience);
    }

    [Fact]
    public void ACellThatWouldCloseEveryPathShowsRedAndTheDropIsRefunded()
    {
        LoadGame(tutorialDone: true);
        // Cells of column 7 are marked taken up to Width - 2, which sets up a drop at (7,8) that
        // would close every path. After the refund that cell must read free.
        for (int y = 0; y < Const.Width - 1; y++) Const.GroundArray[7, y] = true;
        bool red = false;

        Drag(Find<BuyAndPlaceButton>("GunButton"), 7, 8, () => red = Find<Projector>("AttackField").material.color == Color.red);

        Assert.True(red);
        Assert.Empty(TowersStore.Towers);
        Assert.False(Const.GroundArray[7, 8]);
        // The full 90 is back, so the refused drop cost nothing.
        Assert.Equal(90f, Experience);
        Assert.Null(GameObject.Find("GunTower(Clone)"));
    }

    [Fact]
    public void ABoostButtonLocksForItsLockTimeAfterAPlacedBoost()
    {
        LoadGame(tutorialDone: true);
        var button = Find<BuyAndHoldButton>("ToxicButton");

        Drag(button, 4, 4);
        // The Toxic boost costs 20, so 90 becomes 70.
        Assert.Single(BoostsStore.boosts);
        Assert.True(button.locked);
        Assert.Equal(70f, Experience);

        // While locked, the button neither places a boost nor charges.
        Drag(button, 5, 5);
        Assert.Single(BoostsStore.boosts);
        Assert.Equal(70f, Experience);

        // After 10 seconds, both the lock and the placed boost have expired.
        Seconds(10);
        Assert.False(button.locked);
        Assert.Empty(BoostsStore.boosts);

        // With a 2-second lock, 3 seconds is enough to unlock. Raising the price to 100, above the
        // 50 left from 70 minus 20, makes the next drag unaffordable. So only the (4,4) boost
        // stays and no new lock starts.
        button.lockTime = 2;
        Drag(button, 4, 4);
        Seconds(3);
        Prefab("ToxicBomb").GetComponent<ShopItem>().expPriceValue = 100;
        Drag(button, 5, 5);
        Assert.Equal(PositionTools.PositionToWorld(new Position2(4, 4), 0), BoostsStore.boosts.Single().transform.position);
        Assert.False(button.locked);
    }

    [Fact]
    public void ATapOnATowerShowsItsMenuWithTheRangeAndItsButtonsUpgradeAndSell()
    {
        LoadGame(tutorialDone: true);
        Drag(Find<BuyAndPlaceButton>("GunButton"), 3, 4);
        var tower = TowersStore.Towers[0].GetComponent<BaseTower>();
        Seconds(1);

        Tap(ScreenOf(3, 4));

        var panel = tower.transform.Find("Menu").Find("MenuPanel");
        Assert.True(panel.gameObject.activeSelf);
        // The shared AttackField projector moves onto the selected tower.
        Assert.Equal(tower.transform.position, GameObject.Find("AttackField").transform.position);
        Assert.Equal(ScreenOf(3, 4).x, panel.position.x, 2);

        panel.Find("Upgrade").GetComponent<UpgradeButton>().OnControlUp();
        // The upgrade costs 20, taking 40 to 20, and raises the tower's price to 70.
        Assert.Equal((2, 2.4f, 70f, 20f), (tower.level, tower.attackPower, tower.GetComponent<ShopItem>().cost, Experience));

        panel.Find("Sell").GetComponent<SellButton>().OnControlUp();
        Frames(1);
        // Selling returns 35, half of the 70 price, taking 20 to 55. It also frees the cell.
        Assert.Equal(55f, Experience);
        Assert.Null(GameObject.Find("GunTower(Clone)"));
        Assert.Empty(TowersStore.Towers);
        Assert.False(Const.GroundArray[3, 4]);
    }

    [Fact]
    public void AStructureIsReplacedByABoughtTowerOnItsCellWhichStaysTaken()
    {
        LoadGame(tutorialDone: true);
        var structure = PlaceOn(TestTowers.Blank<Structure>("Structure", 0).gameObject, 8, 6);
        // The button is built at runtime and pointed at the placed structure as the object it
        // replaces.
        var button = Scenes.Button<BuyAndReplaceButton>("Replace", null, Prefab("GunTower"));
        button.replaceObject = structure;
        Frames(1);

        ((ShopButton)button).OnControlUp();
        Frames(1);

        Assert.Null(GameObject.Find("Structure(Clone)"));
        var gun = GameObject.Find("GunTower(Clone)");
        Assert.Equal(PositionTools.PositionToWorld(new Position2(8, 6), 0), gun.transform.position);
        Assert.True(Const.GroundArray[8, 6]);
        // The gun's 50 is charged even though it only replaces a structure.
        Assert.Equal(40f, Experience);
    }

    [Fact]
    public void LockedItemsAreUnlockedWithNanometalAndTheirLockIconsOpen()
    {
        LoadGame(tutorialDone: true);
        var rocket = Find<LockIcons>("GameManager").shopTower_1;
        // Unlocking costs 3 nanometal from a balance of 5, leaving 2.
        rocket.nanoPriceValue = 3;
        var unlock = Scenes.Button<UnlockButton>("UnlockRocket", null, rocket.gameObject);
        // The label "Bought" must end up in the button's first text after the purchase.
        unlock.voc = new GameObject("Voc").AddComponent<Vocabulary>();
        unlock.voc.text = new[] { "Bought" };
        var gun = Prefab("GunTower").GetComponent<ShopItem>();
        gun.locked = true;
        Player.SendMessage("SetBalance", new Message(null, new Sum(5, Currency.Nanometal)));
        Frames(1);
        Assert.True(GameObject.Find("RocketLock").activeSelf);

        unlock.OnControlUp();
        // UlockInvoice must clear the lock set by hand on the gun's shop item.
        Find<BuyAndPlaceButton>("GunButton").UlockInvoice();
        Frames(1);

        Assert.False(rocket.locked);
        Assert.Equal("Bought", unlock.texts[0].text);
        // GameObject.Find returns only active objects, so null means the rocket's lock icon is
        // hidden or destroyed.
        Assert.Null(GameObject.Find("RocketLock"));
        Assert.Equal(2f, Player.GetBalance(Currency.Nanometal));
        Assert.False(gun.locked);
    }

    [Fact]
    public void SkillsRaiseShopAndPlacedTowersUpToTheBuyLimit()
    {
        LoadGame(tutorialDone: true);
        Player.SendMessage("SetBalance", new Message(null, new Sum(1000, Currency.Experience)));
        var placed = PlaceOn(Prefab("GunTower"), 9, 1).GetComponent<BaseTower>();
        var button = Find<BuySkillButton>("PowerSkillButton");

        // Only three of the four presses count, so the fourth press finds the limit reached.
        for (int i = 0; i < 4; i++) button.OnControlUp();

        Assert.Equal(3, button.buyCount);
        // Each buy adds 1 to attack power, from 2 to 5, on the prefab and on towers already
        // placed.
        Assert.Equal(5f, Prefab("GunTower").GetComponent<BaseTower>().attackPower);
        Assert.Equal(5f, placed.attackPower);
        // The three buys cost 90 together, from 1090 down to 1000.
        Assert.Equal(1090f - 90, Experience);
        // The buy count is written to the save file straight away.
        Assert.Contains("<buyCount>3</buyCount>", System.IO.File.ReadAllText(Find<SaveLoad>("GameManager").ws_Path));
    }

    [Fact]
    public void SpeedAndBoostResetSkillsChangeTowersAndBoostButtons()
    {
        LoadGame(tutorialDone: true);
        var store = Find<ShopStore>("GameManager");
        var placed = PlaceOn(Prefab("GunTower"), 9, 1).GetComponent<BaseTower>();
        var speed = new GameObject("Speed").AddComponent<SpeedSkill>();
        speed.shopStore = store;
        speed.tags = new[] { UnitTags.Tower };
        // Speed 1 is expected to give an attack interval of 0.5 on placed towers and on the
        // prefab. A reset time of 4 is expected to give the Toxic button a lock time of 6.
        speed.speed = 1;
        var reset = new GameObject("Reset").AddComponent<BoostResetSkill>();
        reset.shopStore = store;
        reset.time = 4;

        speed.SkillUp();
        reset.SkillUp();

        Assert.Equal(0.5f, placed.attackInterval);
        Assert.Equal(0.5f, Prefab("GunTower").GetComponent<BaseTower>().attackInterval);
        Assert.Equal(6f, Find<BuyAndHoldButton>("ToxicButton").lockTime);
    }

    [Fact]
    public void TheTowerBuyLimitCountsPlacedTowersOfThatKind()
    {
        LoadGame(tutorialDone: true);
        var button = Find<BuyAndPlaceButton>("GunButton");
        // The one gun already placed fills the limit of 1, so moving the button starts no
        // purchase: there is no charge and no clone of the prefab.
        button.buyLimit = 1;
        PlaceOn(Prefab("GunTower"), 9, 1);

        button.OnControlMove();

        Assert.Equal(90f, Experience);
        Assert.Null(GameObject.Find("GunTower(Clone)(Clone)"));
        Assert.Single(TowersStore.Towers);
    }

    [Fact]
    public void ShopButtonsShowTheirPriceAndGreyOutWhenUnaffordable()
    {
        LoadGame(tutorialDone: true);
        var button = Find<BuyAndPlaceButton>("GunButton");
        // 95.5 is shown rounded to 96 and exceeds the 90 balance, so the button takes its disabled
        // colour.
        Prefab("GunTower").GetComponent<ShopItem>().expPriceValue = 95.5f;
        Frames(1);

        Assert.Equal("96", button.texts[0].text);
        Assert.Equal(button.GetComponent<Button>().colors.disabledColor, button.GetComponent<Image>().color);
    }
}
