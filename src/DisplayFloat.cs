/*
 * Adds the number of decimals that float-valued displays round to, two by default.
 */
using UnityEngine;

public abstract class DisplayFloat : Display
{
    public int round = 2;
}
