/*
 * Holds an inspector-assigned array of Wave assets.
 */
using UnityEngine;

public class ListWaves : MonoBehaviour {
    public Wave[] Waves;
}
