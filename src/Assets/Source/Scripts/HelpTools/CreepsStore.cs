/*
 * Tracks live creeps in a static list, tagging each with the wave number read from PlayerPrefs
 * when it is added; ParamsSaverAfterWave scans this list for the lowest wave.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.Scripts.HelpTools
{
    public class CreepsStore : MonoBehaviour
    {
        public static List<Creep> Creeps = new List<Creep>();

        public static void AddCreep( GameObject go )
        {
            Creeps.Add(new Creep(go, PlayerPrefs.GetInt(PlayerPrefKeys.WaveNumber.ToString())));
        }

        public static void DelCreep( GameObject go )
        {
            // Only the first entry whose Go matches is removed, and the break straight after
            // Remove ends the foreach before it can continue over the changed list.
            foreach (var creep in Creeps)
            {
                if (creep.Go != go)
                    continue; 

                Creeps.Remove(creep);

                break;
            }
        }
    }
}
