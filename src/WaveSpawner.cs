/*
 * Spawns waves of enemies and loops through Countdown, Spawning and Waiting states. Update counts
 * down in Countdown and starts SpawnWave once the count reaches zero. SpawnWave switches to
 * Waiting when it finishes, and WaveCompleted returns to Countdown once no Enemy-tagged objects
 * remain. Each completed wave grows the spawn count and rate by waveMultiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaveSpawner : MonoBehaviour
{
    public enum SpawnState { Spawning, Waiting, Countdown }
    public int spawnAmount = 25;
    public float spawnRate = 2;
    public float waveMultiplier = 1.2f;
    public int waveScore = 200;
    public float timeBetweenWaves = 10;
    public GameObject[] spawnPrefabs;
    public Text spawnStateText;

    private int currentWave = 1;
    private float waveCountdown;
    private SpawnState state = SpawnState.Countdown;
    private float searchCountdown = 1;
    private List<Transform> spawnLocations = new List<Transform>();
    private int enemiesAlive;

    //------------------------------------------------------------------------------
    void Start()
    {
        waveCountdown = timeBetweenWaves;

        // Only direct children of this object become spawn points, and at least one is needed.
        foreach (Transform spawn in transform)
        {
            spawnLocations.Add(spawn);
        }
    }

    //------------------------------------------------------------------------------
    void Update()
    {
        UpdateWaveUIText();

        if (state == SpawnState.Waiting)
        {
            if (!AreEnemiesAlive())
            {
                WaveCompleted();
                return;
            }
            else
            {
                return;
            }
        }
        // wave spawning countdown
        if (waveCountdown <= 0)
        {
            // While the coroutine runs, waveCountdown stays at or below zero. This check stops a
            // second SpawnWave from starting every frame.
            if (state != SpawnState.Spawning)
            {
                StartCoroutine(SpawnWave());
            }
        }
        else
        {
            waveCountdown -= Time.deltaTime;
        }
    }

    //------------------------------------------------------------------------------
    void UpdateWaveUIText()
    {
        if (state == SpawnState.Countdown)
        {
            //Next wave in 10 seconds
            spawnStateText.text = "Next Wave in " + (int)waveCountdown + " seconds";
        }
        else
        {
            spawnStateText.text = "Wave " + currentWave;
        }
    }

    //------------------------------------------------------------------------------
    private void WaveCompleted()
    {
        // The cast truncates the count: 25 × 1.2 gives 30, then 36, then 43.
        spawnAmount = (int)(spawnAmount * waveMultiplier);
        // Example: a rate of 2 becomes 2.4.
        spawnRate = spawnRate * waveMultiplier;
        waveCountdown = timeBetweenWaves;
        state = SpawnState.Countdown;
        currentWave++;
    }

    //------------------------------------------------------------------------------
    bool AreEnemiesAlive()
    {
        searchCountdown -= Time.deltaTime;

        if (searchCountdown <= 0)
        {
            searchCountdown = 1;
            // The scene is searched once per second rather than every frame, so a cleared wave is
            // noticed up to a second late.
            enemiesAlive = GameObject.FindGameObjectsWithTag("Enemy").Length;
            if (enemiesAlive == 0)
            {
                return false;
            }
        }
        return true;
    }

    //------------------------------------------------------------------------------
    IEnumerator SpawnWave()
    {

        state = SpawnState.Spawning;

        for (int i = 0; i < spawnAmount; i++)
        {
            // The last currentWave spawns of a wave are bosses. Wave 1 with 25 enemies gets one
            // boss at i = 24, and wave 2 with 30 gets bosses at i = 28 and 29.
            bool spawnBoss = (i + currentWave) >= spawnAmount;
            SpawnPrefab(spawnBoss);
            // The gap between spawns is 2 divided by spawnRate, 1 s at a rate of 2 and about 0.83
            // s at 2.4.
            yield return new WaitForSeconds(2f / spawnRate);
        }

        state = SpawnState.Waiting;

        yield break;
    }

    //------------------------------------------------------------------------------
    void SpawnPrefab(bool boss)
    {
        // The integer form of Random.Range excludes its upper bound, so every spawn point can be
        // picked.
        Vector3 spawnLocation = spawnLocations[Random.Range(0, spawnLocations.Count)].position;
        GameObject prefabToSpawn; 
        if (boss)
        {
            // spawnPrefabs needs at least two entries: index 1 is the boss and index 0 the normal
            // enemy.
            prefabToSpawn = spawnPrefabs[1];
        }
        else
        {
            prefabToSpawn = spawnPrefabs[0];
        }
        Instantiate(prefabToSpawn, spawnLocation, Quaternion.identity);}
}
