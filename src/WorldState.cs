/*
 * Root object of the XML save. It collects placed towers, shop towers, boosts, boost buttons,
 * skill buttons and the base HP. XmlInclude names each saved type so that derived types, such as
 * BoostSaved inside a List<Tower>, can be written and read.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("WorldState")]
[XmlIncludeAttribute(typeof(Tower))]
[XmlIncludeAttribute(typeof(BoostSaved))]
[XmlIncludeAttribute(typeof(BoostButtonSaved))]
[XmlIncludeAttribute(typeof(SkillButtonSaved))]
[XmlIncludeAttribute(typeof(ShopItemSaved))]
// данный класс отвечает за сохранения
public class WorldState 
{
	public WorldState()
	{
	}

	/// <summary>
	/// The Add methods append without checking for duplicates or null.
	/// </summary>
	public void AddTower(Tower tower)
	{
		towers.Add(tower);
	}

	public void AddShopTower(Tower tower)
	{
		shopTowers.Add(tower);
	}

	public void AddBoost(BoostSaved boost)
	{
		boosts.Add(boost);
	}

	public void AddBoostButton(BoostButtonSaved bbtn)
	{
		boostButtons.Add(bbtn);
	}

	public void AddSkillButton(SkillButtonSaved sbtn)
	{
		skillButtons.Add(sbtn);
	}

    /// <summary>
    /// Serialized as a Tower element wrapping one TowerObject element per tower; the other lists
    /// follow the same wrapper-and-item pattern.
    /// </summary>
    [XmlArrayAttribute("Tower"),XmlArrayItemAttribute("TowerObject")]
    public List<Tower> towers = new List<Tower>();
	[XmlElementAttribute("BaseHP")]
	public float BaseHP;
    [XmlArrayAttribute("Shop"),XmlArrayItemAttribute("ShopTower")]
    public List<Tower> shopTowers = new List<Tower>();
	[XmlArrayAttribute("Boost"),XmlArrayItemAttribute("BoostObject")]
	public List<BoostSaved> boosts = new List<BoostSaved>();
	[XmlArrayAttribute("BoostButtons"),XmlArrayItemAttribute("BoostButton")]
	public List<BoostButtonSaved> boostButtons = new List<BoostButtonSaved>();
	[XmlArrayAttribute("SkillButtons"),XmlArrayItemAttribute("SkillButton")]
	public List<SkillButtonSaved> skillButtons = new List<SkillButtonSaved>();
}
