/*
 * Inspector-filled arrays of the shop's template objects; SaveLoad reads them when saving and
 * matches saved records to them by name when loading.
 */
using UnityEngine;

public class ShopStore : MonoBehaviour {
	public GameObject[] towers;
	public GameObject[] boosts;
	public GameObject[] boostButtons;
	public GameObject[] skillButtons;
}
