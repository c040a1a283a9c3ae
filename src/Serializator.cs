/*
 * Writes a WorldState to an XML file and reads it back with XmlSerializer, passing the same list
 * of extra record types in both directions so the serializer knows every record type stored in the
 * world state's collections. ShopItemSaved is the lock state and cost record nested inside saved
 * towers and boosts.
 */
using System.Xml.Serialization;
using System.IO;
using System;

public class Serializator
{
	public static void SaveXml(WorldState state, string datapath)
	{
		// This array must match the one in DeXml; a record type listed on only one side would not
		// round-trip.
		Type[] extraTypes  = {typeof(Tower),typeof(ShopItemSaved),typeof(BoostSaved),typeof(BoostButtonSaved), typeof(SkillButtonSaved)};
		
		
		XmlSerializer ser = new XmlSerializer(typeof(WorldState), extraTypes);
		// FileMode.Create truncates an existing file, so each save replaces the previous contents.
		FileStream fs = new FileStream(datapath, FileMode.Create);
		ser.Serialize (fs, state);
		fs.Close ();
	}
	
	public static WorldState DeXml(string datapath)
	{
		Type[] extraTypes  = {typeof(Tower),typeof(ShopItemSaved),typeof(BoostSaved),typeof(BoostButtonSaved), typeof(SkillButtonSaved)};
		
		
		XmlSerializer ser = new XmlSerializer(typeof(WorldState), extraTypes);
		using FileStream fs = new FileStream(datapath, FileMode.Open);
		WorldState world = (WorldState)ser.Deserialize(fs);
		fs.Close ();
		return world;
	}
}

[XmlTypeAttribute ("ShopItemSaved")]
public class ShopItemSaved{
	[XmlElementAttribute ("locked")]
	public bool locked;
	[XmlElementAttribute ("cost")]
	public float cost;
	
	public ShopItemSaved(bool locked, float cost){
		this.locked = locked;
		this.cost = cost;
	}

    /// <summary>
    /// XmlSerializer needs this parameterless constructor when reading.
    /// </summary>
    public ShopItemSaved() { }
}
