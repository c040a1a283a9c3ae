/*
 * Keeps a process-wide static list of boost GameObjects that SaveLoad.SaveGame walks to write each
 * placed boost, and defines BoostButtonSaved, the XML record for one boost purchase button's lock
 * state and timers.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

namespace Assets.Source.Scripts.HelpTools
{
	public class BoostsStore {
		public static List<GameObject> boosts = new List<GameObject>();

		public static void AddBoost(GameObject go) {
			boosts.Add (go);
		}

		/// <summary>
		/// List.Remove drops only the first matching entry, so a boost added twice keeps one copy;
		/// an object not in the list is ignored.
		/// </summary>
		public static void DelBoost(GameObject go) {
		
			boosts.Remove (go);
		}
	}
}


[XmlTypeAttribute ("BoostButtonSaved")]
public class BoostButtonSaved{
	[XmlElementAttribute ("name")]
	public string name;
	[XmlElementAttribute ("locked")]
	public bool locked;
	[XmlElementAttribute ("lockTime")]
	public float lockTime;
	[XmlElementAttribute("remainUnlockTime")]
	public float remainUnlockTime;
	[XmlElementAttribute("unlockPassed")]
	public float unlockPassed;

	/// <summary>
	/// XmlSerializer needs this parameterless constructor to create instances while reading.
	/// </summary>
	public BoostButtonSaved(){}
	
	/// <summary>
	/// remainUnlockTime is relative to the moment of saving: SaveGame passes _unlockTime minus
	/// Time.time.
	/// </summary>
	public BoostButtonSaved(string name, bool locked, float lockTime, float remainUnlockTime = 0, float unlockPassed = 0){
		this.name = name;
		this.locked = locked;
		this.lockTime = lockTime;
		this.remainUnlockTime = remainUnlockTime;
		this.unlockPassed = unlockPassed;
	}
}
