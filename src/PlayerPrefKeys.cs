/*
 * Its names match the volume keys MenuControl writes to PlayerPrefs.
 */
using UnityEngine;

public enum PlayerPrefKeys {
    VolumeMusic,
    VolumeSound,
    WaveNumber,
    BonusEx,
    Experiance,
    FirstRun_v1_0
}
