/*
 * XML save records for towers. Tower stores level, name, position, combat stats, its shop item and
 * four support modules, each with an on flag and an effect value. BoostSaved adds the remaining
 * time of a boost. The parameterless constructors exist for XmlSerializer, which writes public
 * fields and read-write properties as elements under the names in their attributes.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlTypeAttribute("Tower")]
public class Tower
{
	public Tower(int level, string name, Vector3 position, float power, float speed, float radius, ShopItemSaved shopItem, bool powerSupportOn, bool nanoPowerSupportOn, bool speedSupportOn,bool nanoSpeedSupportOn,float powerSupportEffect, float nanoPowerSupportEffect, float speedSupportEffect, float nanoSpeedSupportEffect)
	{
		this.level = level;
		this.name = name;
		this.position = position;
		this.power = power;
		this.speed = speed;
		this.radius = radius;
		this.shopItem = shopItem;
		this.powerSupportOn = powerSupportOn;
		this.nanoPowerSupportOn = nanoPowerSupportOn;
		this.speedSupportOn = speedSupportOn;
		this.nanoSpeedSupportOn = nanoSpeedSupportOn;
		this.powerSupportEffect = powerSupportEffect;
		this.nanoPowerSupportEffect = nanoPowerSupportEffect;
		this.speedSupportEffect = speedSupportEffect;
		this.nanoSpeedSupportEffect = nanoSpeedSupportEffect;
	}

	// для магазина, модули выключены
	public Tower(int level, string name, Vector3 position, float power, float speed, float radius, ShopItemSaved shopItem) :this(level,name,position,power,speed,radius,shopItem,false,false,false,false,0f,0f,0f,0f)
	{
	}

	public Tower()
	{
	}

	/// <summary>
	/// Level is a field while Name and Position are properties; both kinds are serialized, under
	/// the element names Level, Name and Position.
	/// </summary>
	[XmlElementAttribute("Level")]
	public int level;
	[XmlElementAttribute("Name")]
	public string name { get; set;}
	[XmlElementAttribute("Position")]
	public Vector3 position { get; set;}
	[XmlElementAttribute("Power")]
	public float power;
	[XmlElementAttribute("Speed")]
	public float speed;
	[XmlElementAttribute("Radius")]
	public float radius;
	[XmlElementAttribute("ShopItem")]
	public ShopItemSaved shopItem;
	[XmlElementAttribute("powerSupportOn")]
	public bool powerSupportOn;
	[XmlElementAttribute("nanoPowerSupportOn")]
	public bool nanoPowerSupportOn;
	[XmlElementAttribute("speedSupportOn")]
	public bool speedSupportOn;
	[XmlElementAttribute("nanoSpeedSupportOn")]
	public bool nanoSpeedSupportOn;
	[XmlElementAttribute("powerSupportEffect")]
	public float powerSupportEffect;
	[XmlElementAttribute("nanoPowerSupportEffect")]
	public float nanoPowerSupportEffect;
	[XmlElementAttribute("speedSupportEffect")]
	public float speedSupportEffect;
	[XmlElementAttribute("nanoSpeedSupportEffect")]
	public float nanoSpeedSupportEffect;

}

/// <summary>
/// Because it derives from Tower, a BoostSaved can sit in a List&lt;Tower&gt;, and WorldState's
/// XmlInclude lets the serializer recognise it there.
/// </summary>
[XmlTypeAttribute("BoostSaved")]
public class BoostSaved : Tower
{
	public BoostSaved()
	{
	}
	/// <summary>
	/// Boosts are stored with level 0 and all support modules off with zero effects, through the
	/// shop constructor.
	/// </summary>
	public BoostSaved(float remainTime, string name, Vector3 position, float power, float speed, float radius, ShopItemSaved shopItem) :base(0,name,position,power,speed,radius,shopItem)
	{
		this.remainTime = remainTime;
	}
	[XmlElementAttribute("remainTime")]
	public float remainTime;
}
