/*
 * BaseMonster with two extra height settings, defaulting to 1.5 and 0.5.
 */
using UnityEngine;

public class Harpy : BaseMonster {
    public float flyHeight = 1.5f;
    public float landingHeight = 0.5f;
}
