using UnityEngine;
using System.Collections.Generic;
// для хранения данных для сохренений
// списочки в котором лежит все 
using System.Xml.Serialization;
namespace Assets.Source.Scripts.HelpTools
{
public class TowersStore : MonoBehaviour
{
		/// <summary>
		/// Static, so it outlives scene loads. Add allows duplicates; removing an object that is
		/// not in the list does nothing.
		/// </summary>
		public static List<GameObject> Towers = new List<GameObject> ();
        public static void AddTower(GameObject go)
        {
            Towers.Add(go);
        }
		public static void DelTower(GameObject go)
		{
			Towers.Remove (go);
		}
}
}
