/*
 * Game currencies, numbered explicitly: experience is 0, nanometal is 1.
 */
using UnityEngine;

public enum Currency {
	Experience = 0,
	Nanometal = 1
}
