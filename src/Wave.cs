/*
 * Asset storing one integer per named enemy kind, Goon through Diablo.
 */
using UnityEngine;

public class Wave : ScriptableObject
{
    public int Goon;
    public int Evil;
    public int Harpy;
    public int Demon;
    public int Diablo;
}
