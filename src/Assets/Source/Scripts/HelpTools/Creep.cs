/*
 * Pairs a creep GameObject with the wave number it was added under; CreepName reads the
 * GameObject's current name each time.
 */
using UnityEngine;

namespace Assets.Source.Scripts.HelpTools
{
    public class Creep
    {
        public Creep (GameObject go, int numberWave)
        {
            NumberWave = numberWave;
            Go = go;
        } 
        
        public int NumberWave { get; private set; }
        public GameObject Go { get; private set; }

        public string CreepName()
        {
            return Go.name;
        }
    }
}
