/*
 * Holds an inspector-set initial level for a tower view, which is 1 unless changed in the
 * inspector.
 */
using UnityEngine;

public class TowerView : MonoBehaviour
{
	public int initLevel = 1;
}
