using System.Collections.Generic;
using Assets.Source.Scripts.HelpTools;
using UnityEngine;

/// <summary>
/// Sends the waves of ListWaves: each wave's creeps are queued and let out of PoolCreeps one by one
/// at this object's position, cell (0,4), every creepInterval seconds; a new wave follows every
/// waveInterval seconds once the first one was sent.
/// </summary>
public class Spawn : MonoBehaviour
{
    public GameObject music;
    public float waveInterval = 30;
    public float creepInterval = 1;

    private ListWaves listWaves;
    private PoolCreeps poolCreeps;
    private Queue<string> creeps = new Queue<string>();
    private bool sending;
    private bool bossWave;
    private float nextWaveTime;
    private float nextCreepTime;

    void Awake()
    {
        listWaves = GetComponent<ListWaves>();
        poolCreeps = GetComponent<PoolCreeps>();
    }

    /// <summary>
    /// A game that goes on (a saved wave, or the tutorial done) starts at once with the saved wave;
    /// a fresh game waits for the tutorial's first gun.
    /// </summary>
    void Start()
    {
        int savedWave = PlayerPrefs.GetInt("WaveNumberSave");
        if (savedWave > 0 || PlayerPrefs.GetInt("Tutorial") == 1)
        {
            PlayerPrefs.SetInt(PlayerPrefKeys.WaveNumber.ToString(), savedWave > 0 ? savedWave - 1 : 0);
            SendNextWave();
        }
    }

    void Update()
    {
        if (!sending)
            return;
        if (Time.time >= nextWaveTime)
            SendNextWave();
        if (creeps.Count > 0 && Time.time >= nextCreepTime)
        {
            nextCreepTime = Time.time + creepInterval;
            LetOut(creeps.Dequeue());
        }
    }

    /// <summary>
    /// The wave number goes up by one; waves past the end of the list start over from the first.
    /// </summary>
    private void SendNextWave()
    {
        int number = PlayerPrefs.GetInt(PlayerPrefKeys.WaveNumber.ToString()) + 1;
        PlayerPrefs.SetInt(PlayerPrefKeys.WaveNumber.ToString(), number);
        Wave wave = listWaves.Waves[(number - 1) % listWaves.Waves.Length];

        Enqueue("Fatman", wave.Goon);
        Enqueue("Bes", wave.Evil);
        Enqueue("Harpy", wave.Harpy);
        Enqueue("Demon", wave.Demon);
        Enqueue("Boss", wave.Diablo);

        if (wave.Diablo > 0)
        {
            bossWave = true;
            music.SendMessage("BossInScene");
        }
        else if (bossWave)
        {
            bossWave = false;
            music.SendMessage("BossOutScene");
        }

        sending = true;
        nextWaveTime = Time.time + waveInterval;
    }

    private void Enqueue(string creepName, int count)
    {
        for (int i = 0; i < count; i++)
            creeps.Enqueue(creepName);
    }

    /// <summary>
    /// A pooled creep that lived before gets back the health it was placed with.
    /// </summary>
    private void LetOut(string creepName)
    {
        GameObject creep = poolCreeps.getCreepByName(creepName);
        Unit unit = creep.GetComponent<Unit>();
        if (unit._baseHealth > 0)
            unit.health = unit._baseHealth;

        creep.transform.position = transform.position;
        creep.SetActive(true);
        creep.SendMessage("Place");
        creep.SendMessage("SetPath", PositionTools.WorldToPosition(transform.position));
    }

    private void SaveWaveParams()
    {
        PlayerPrefs.Save();
    }
}
