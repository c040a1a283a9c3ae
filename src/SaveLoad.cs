/*
 * Saves the game to three XML files under Application.persistentDataPath and restores it in Start.
 * SaveGame builds three WorldState snapshots from the same scene objects: a full one with placed
 * towers, boosts, shop towers, button timers and base health; a flashback one with shop towers and
 * button settings only; and a minimal one with each shop tower's lock state and cost. LoadGame
 * applies them in the order important, flashback, full, so a later file overwrites what an earlier
 * one set on the same shop objects. ShopStore entries serve as templates and are matched to saved
 * records by name.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class SaveLoad : MonoBehaviour {
	/// <summary>
	/// Its Unit health is written into the full save, and LoadGame sets its Base health from that
	/// save.
	/// </summary>
	public GameObject Base;
	private WorldState ws;
	private WorldState iWs;
	private WorldState fbWs;
	private GameObject _tempGO;
	public ShopStore shopStore;

	/// <summary>
	/// The file name is combined with persistentDataPath on each access. ScriptAction deletes
	/// SavedData.xml and FlashBackData.xml using these same literal names, so renaming a file here
	/// also means changing it there.
	/// </summary>
	private string ws_FileName = "SavedData.xml";
	public string ws_Path {
		get{
			return string.Format ("{0}/{1}", Application.persistentDataPath, ws_FileName);
		}
	}

	private string iWs_Filename = "ImportantData.xml";
	public string iWs_Path {
		get{
			return string.Format ("{0}/{1}", Application.persistentDataPath, iWs_Filename);
		}
	}

	private string fbWs_FileName = "FlashBackData.xml";
	public string fbWs_Path {
		get{
			return string.Format ("{0}/{1}", Application.persistentDataPath, fbWs_FileName);
		}
	}


	public void SaveGame()
	{

		ws = new WorldState ();

		// Placed towers come from the global TowersStore; their positions are saved so that
		// LoadGame can instantiate them again.
		foreach (GameObject go in Assets.Source.Scripts.HelpTools.TowersStore.Towers)
		{
			BaseTower baseTower = go.GetComponent<BaseTower>();
			ShopItem shopItem = go.GetComponent<ShopItem>();

			ShopItemSaved silItem = new ShopItemSaved(shopItem.locked, shopItem.cost);
			// "(Clone)" is stripped so the saved name equals the shop template's name, which
			// GetBlankByName compares exactly.
			Tower tower = new Tower(baseTower.level,go.name.Replace("(Clone)",string.Empty),go.transform.position,baseTower.attackPower,baseTower.attackInterval, baseTower.viewRadius,silItem,baseTower._powerSupportOn, baseTower._nanoPowerSupportOn, baseTower._speedSupportOn, 
                                    baseTower._nanoSpeedSupportOn, baseTower._powerSupportEffect, baseTower._nanoPowerSupportEffect, baseTower._speedSupportEffect, baseTower._nanoSpeedSupportEffect);

			ws.AddTower(tower);
		}

		// Shop towers are saved with the same fields, but on load they are matched to templates
		// and updated in place rather than instantiated.
		foreach (GameObject go in shopStore.towers)
		{
			BaseTower baseTower = go.GetComponent<BaseTower>();
			ShopItem shopItem = go.GetComponent<ShopItem>();
			
			ShopItemSaved silItem = new ShopItemSaved(shopItem.locked, shopItem.cost);
			Tower tower = new Tower(baseTower.level,go.name.Replace("(Clone)",string.Empty),go.transform.position,baseTower.attackPower,baseTower.attackInterval, baseTower.viewRadius,silItem, baseTower._powerSupportOn, baseTower._nanoPowerSupportOn, baseTower._speedSupportOn, 
                                    baseTower._nanoSpeedSupportOn, baseTower._powerSupportEffect, baseTower._nanoPowerSupportEffect, baseTower._speedSupportEffect, baseTower._nanoSpeedSupportEffect);
			
			ws.AddShopTower(tower);
		}

		foreach (GameObject go in Assets.Source.Scripts.HelpTools.BoostsStore.boosts)
		{

			Boost boost = go.GetComponent<Boost>();
			ShopItem shopItem = go.GetComponent<ShopItem>();

			ShopItemSaved silItem = new ShopItemSaved(shopItem.locked, shopItem.cost);

			// Boost lifetime is saved as the time left, deathTime minus the current Time.time,
			// because Time.time restarts in a new session: deathTime 130 at time 100 saves 30.
			BoostSaved bost = new BoostSaved(boost.deathTime - Time.time,go.name.Replace("(Clone)",string.Empty),go.transform.position, boost.GetTrueAttackPower(), boost.GetTrueAttackInterval(), boost.viewRadius, silItem);

			ws.AddBoost(bost);
		}

		foreach (GameObject go in shopStore.boostButtons){
			BuyAndHoldButton abtn = go.GetComponent<BuyAndHoldButton>();

			// _unlockTime is saved relative to now, like the boost timer, and RestoreBoostButton
			// adds it back to the clock at load time.
			BoostButtonSaved bbtns = new BoostButtonSaved(go.name.Replace("(Clone)",string.Empty), 
			                                              abtn.locked, abtn.lockTime, abtn._unlockTime - Time.time, abtn._unlockPassed);

			ws.AddBoostButton(bbtns);
		}

		foreach (GameObject go in shopStore.skillButtons){
			BuySkillButton btn = go.GetComponent<BuySkillButton>();

			SkillButtonSaved sbtns = new SkillButtonSaved(go.name.Replace("(Clone)",string.Empty),btn.buyCount);

			ws.AddSkillButton(sbtns);

		}

		ws.BaseHP = Base.GetComponent<Unit>().health;

		// The full snapshot is written first; FileMode.Create in SaveXml replaces any earlier
		// file.
		Serializator.SaveXml (ws, ws_Path);


		//Сохранение для перезапуска волны

		fbWs = new WorldState ();

		foreach (GameObject go in shopStore.towers)
		{
			BaseTower baseTower = go.GetComponent<BaseTower>();
			ShopItem shopItem = go.GetComponent<ShopItem>();
			
			ShopItemSaved silItem = new ShopItemSaved(shopItem.locked, shopItem.cost);
			Tower tower = new Tower(baseTower.level,go.name.Replace("(Clone)",string.Empty),go.transform.position,baseTower.attackPower,baseTower.attackInterval, baseTower.viewRadius,silItem, baseTower._powerSupportOn, baseTower._nanoPowerSupportOn, baseTower._speedSupportOn, 
                                    baseTower._nanoSpeedSupportOn, baseTower._powerSupportEffect, baseTower._nanoPowerSupportEffect, baseTower._speedSupportEffect, baseTower._nanoSpeedSupportEffect);
			
			fbWs.AddShopTower(tower);
		}

		foreach (GameObject go in shopStore.boostButtons){
			BuyAndHoldButton abtn = go.GetComponent<BuyAndHoldButton>();
			// The parameterless constructor leaves locked false and both timers at 0. On load
			// RestoreBoostButton skips zero timers, so it keeps the button's current timers but
			// always sets locked to false.
			BoostButtonSaved bbtns = new BoostButtonSaved();
			bbtns.name = go.name.Replace("(Clone)",string.Empty);
			bbtns.lockTime = abtn.lockTime;

			fbWs.AddBoostButton(bbtns);
		}
		
		foreach (GameObject go in shopStore.skillButtons){
			BuySkillButton btn = go.GetComponent<BuySkillButton>();

			SkillButtonSaved sbtns = new SkillButtonSaved(go.name.Replace("(Clone)",string.Empty),btn.buyCount);

			fbWs.AddSkillButton(sbtns);
		}

		Serializator.SaveXml (fbWs, fbWs_Path);


		//Важная сохранялка - фиксирует куплена башня или нет
		iWs = new WorldState ();

		foreach (GameObject go in shopStore.towers)
		{
			BaseTower baseTower = go.GetComponent<BaseTower>();
			ShopItem shopItem = go.GetComponent<ShopItem>();
			
			ShopItemSaved silItem = new ShopItemSaved(shopItem.locked, shopItem.cost);
			// Only shopItem and name are set, so level, power, speed and radius stay 0, which
			// RestoreTower treats as keeping the template's values. The support flags and effects
			// are still copied unconditionally, taking whatever a parameterless Tower holds.
			Tower tower = new Tower();
			tower.shopItem = silItem;
			// Component.name returns the GameObject's name; LoadGame compares it exactly with
			// template names.
			tower.name = baseTower.name;
			
			iWs.AddShopTower(tower);
		}
		
		Serializator.SaveXml (iWs, iWs_Path);

	}

	/// <summary>
	/// Each file is read only if it exists. Because the files are applied in the order important,
	/// flashback, full, the full save's values win for shop towers when all three files are
	/// present.
	/// </summary>
	public void LoadGame()
	{
		if(File.Exists(iWs_Path))
		{
			iWs = Serializator.DeXml (iWs_Path);
			
			foreach (Tower tower in iWs.shopTowers)
			{
				// Every template with the saved name is updated, so duplicate names would all
				// receive the same record.
				foreach(GameObject blank in shopStore.towers)
					if(tower.name == blank.name)
					{
						RestoreTower(tower,blank);
					}
			}
			
		}

		if(File.Exists(fbWs_Path))
		{
			fbWs = Serializator.DeXml (fbWs_Path);
			
			foreach (Tower tower in fbWs.shopTowers)
			{
				foreach(GameObject blank in shopStore.towers)
					if(tower.name == blank.name)
					{
						RestoreTower(tower,blank);
					}
			}
			
			foreach (SkillButtonSaved btnsaved in fbWs.skillButtons)
			{
				// GetBlankByName returns null for an unknown name, and the restore method then
				// returns at once.
				RestoreSkillButton(btnsaved,GetBlankByName(shopStore.skillButtons,btnsaved.name));
			}
			
			foreach (BoostButtonSaved btnsaved in fbWs.boostButtons)
			{
				RestoreBoostButton(btnsaved,GetBlankByName(shopStore.boostButtons,btnsaved.name));
			}
			
		}
		
		if(File.Exists(ws_Path))
		{
			ws = Serializator.DeXml (ws_Path);

			// Placed towers are passed without a target, so RestoreTower creates a new copy at the
			// saved position.
			foreach (Tower tower in ws.towers)
			{
				RestoreTower(tower);
			}

			foreach (Tower tower in ws.shopTowers)
			{
				foreach(GameObject blank in shopStore.towers)
					if(tower.name == blank.name)
					{
						RestoreTower(tower,blank);
					}
			}

			foreach (BoostSaved bs in ws.boosts)
			{
				RestoreBoost(bs);
			}
			
			foreach (BoostButtonSaved btnsaved in ws.boostButtons)
			{
				RestoreBoostButton(btnsaved,GetBlankByName(shopStore.boostButtons,btnsaved.name));
			}
			
			foreach (SkillButtonSaved btnsaved in ws.skillButtons)
			{
				RestoreSkillButton(btnsaved,GetBlankByName(shopStore.skillButtons,btnsaved.name));
			}

			// Restored only from the full save; the other two snapshots do not carry base health.
			Base.GetComponent<Base>().health = ws.BaseHP;
		}
	}

    /// <summary>
    /// With no tempGO, a copy of the matching shop blank is created at the saved position; with no
    /// such blank nothing is restored.
    /// </summary>
    private void RestoreTower(Tower tower, GameObject tempGO = null, bool mute = true)
    {
        // Marks whether this call instantiated the object, which decides whether placement
        // messages are sent at the end.
        var created = false;
		
		if(tempGO == null)
        {
            if (GetBlankByName(shopStore.towers, tower.name) == null) return;
            tempGO = (GameObject) Instantiate(GetBlankByName(shopStore.towers, tower.name), tower.position, Quaternion.identity);
			created = true;
		}
	
		// A stored 0 for level, power, speed or radius leaves the target's current value, which is
		// how the sparse important snapshot avoids wiping template stats.
		if(tower.level != 0)
			tempGO.GetComponent<BaseTower>().level = tower.level;
		
		if(tower.power != 0)
			tempGO.GetComponent<BaseTower>().attackPower = tower.power;
		
		if (tower.speed != 0f)
			tempGO.GetComponent<BaseTower>().attackInterval = tower.speed;
		
		if(tower.radius != 0)
			tempGO.GetComponent<BaseTower>().viewRadius = tower.radius;

        // The support flags and effects have no zero check and are always overwritten.
        tempGO.GetComponent<BaseTower>()._powerSupportOn = tower.powerSupportOn;
        tempGO.GetComponent<BaseTower>()._nanoPowerSupportOn = tower.nanoPowerSupportOn;
        tempGO.GetComponent<BaseTower>()._speedSupportOn = tower.speedSupportOn;
        tempGO.GetComponent<BaseTower>()._nanoSpeedSupportOn = tower.nanoSpeedSupportOn;
        tempGO.GetComponent<BaseTower>()._powerSupportEffect = tower.powerSupportEffect;
        tempGO.GetComponent<BaseTower>()._nanoPowerSupportEffect = tower.nanoPowerSupportEffect;
        tempGO.GetComponent<BaseTower>()._speedSupportEffect = tower.speedSupportEffect;
        tempGO.GetComponent<BaseTower>()._nanoSpeedSupportEffect = tower.nanoSpeedSupportEffect;

        // The shopItem record may be absent; when it is present, locked is always applied, but a
        // cost of 0 keeps the target's cost.
        if (tower.shopItem != null)
        {
			tempGO.GetComponent<ShopItem>().locked = tower.shopItem.locked;
			if(tower.shopItem.cost != 0)
				tempGO.GetComponent<ShopItem>().cost = tower.shopItem.cost;
		}
		
		// Only new instances are placed: start visualization is turned off, then GetMyBody and
		// Place are sent in that order. Shop templates updated in place receive neither message.
		if(created)
        {
            tempGO.GetComponent<BaseTower>().playStartVisualization = false;
                
			tempGO.SendMessage("GetMyBody",SendMessageOptions.DontRequireReceiver);
            tempGO.SendMessage("Place", SendMessageOptions.DontRequireReceiver);
		}
	}

    /// <summary>
    /// BoostSaved is accepted where a Tower is expected, so boosts go through the same stat and
    /// shop restoration as towers.
    /// </summary>
    private void RestoreBoost(BoostSaved bs, GameObject tempGO = null)
    {
        var created = false;

        if (tempGO == null)
        {
            if (GetBlankByName(shopStore.boosts, bs.name) == null) return;
            tempGO = (GameObject) Instantiate(GetBlankByName(shopStore.boosts, bs.name), bs.position, Quaternion.identity);
            created = true;
        }
		
		// tempGO is non-null here, so RestoreTower neither instantiates again nor sends its own
		// Place.
		RestoreTower(bs, tempGO);

		if(created)
        {
			tempGO.GetComponent<BaseTower>().playStartVisualization = false;
            tempGO.SendMessage("Place",SendMessageOptions.DontRequireReceiver);
        }

		// The saved remaining time is turned back into an absolute time based on the current
		// Time.time, after Place, which starts a full lifeTime.
		if (bs.remainTime != 0)
			tempGO.GetComponent<Boost>().deathTime = Time.time + bs.remainTime;
	}

    /// <summary>
    /// A null go means no template matched the saved name.
    /// </summary>
    private void RestoreBoostButton(BoostButtonSaved bbtns, GameObject go)
    {
        if (go == null) return;
        var blank = go.GetComponent<BuyAndHoldButton>();

        // locked is always applied, while the other three fields are applied only when non-zero.
        // Example: a remainUnlockTime of 12 loaded at Time.time 5 sets _unlockTime to 17.
        blank.locked = bbtns.locked;

        if (bbtns.lockTime != 0)
            blank.lockTime = bbtns.lockTime;

        if (bbtns.remainUnlockTime != 0)
            blank._unlockTime = Time.time + bbtns.remainUnlockTime;

        if (bbtns.unlockPassed != 0)
            blank._unlockPassed = bbtns.unlockPassed;
    }

    private void RestoreSkillButton(SkillButtonSaved sbtns, GameObject go)
    {
        if (go == null) return;
        var blank = go.GetComponent<BuySkillButton>();
        // A saved count of 0 leaves the button's existing buyCount.
        if (sbtns.buyCount != 0)
            blank.buyCount = sbtns.buyCount;
    }


	/// <summary>
	/// If no blank has the name, null is returned, and the saved entry is skipped.
	/// </summary>
	private GameObject GetBlankByName(GameObject[] blanks, string name)
	{
	
		// The first exact match wins.
		foreach (GameObject go in blanks)
			if(go.name == name)	return go;
		return null;
	}

    /// <summary>
    /// Saved state is applied once, when this component starts; placed towers and boosts are
    /// instantiated at that point.
    /// </summary>
    public void Start()
    {
        LoadGame();
    }
}
