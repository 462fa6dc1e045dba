/*
 * Spawns ducks into a grid of 3 rows and 5 columns, where dPoints holds one transform per cell.
 * _duckArray stores a duck id per cell, with 0 meaning empty. IndexDuckField turns each row's
 * empty runs into shuffled slot records, and SpawnDuckNew puts a weighted-random duck type into
 * the first run wide enough, writing its id over the cells it takes. StartRound runs a coroutine
 * that spawns at random intervals until StopRound, and FreeDuckSlot clears a duck's cells.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DuckSpawner : MonoBehaviour
{
    /// <summary>
    /// Indexed as row * 5 + column, so it needs at least 15 entries to cover the grid.
    /// </summary>
    public Transform[] dPoints;                         // všechny zdroje nachumlaný za sebou
    public float duckSpeed = 2f;                      // rychlost káčení
    public float spawnDelayMin = 1f;                      // minimální prodleva mezi spawny
    public float spawnDelayMax = 2f;                      // maximální prodleva mezi spawny
    public List<DuckType> allowedDucks = new List<DuckType>(); // který káčňa spawnujem (Prefab contains type)

    // Tells if there is space to spawn
    private bool[] used;
    /// <summary>
    /// Kept so StopRound can stop the running loop.
    /// </summary>
    private Coroutine spawnCoroutine;

    // [row, col]
    private int[,] _duckArray;
    /// <summary>
    /// Last id handed out. Ids start at 1, so they never match the empty marker 0.
    /// </summary>
    private int maxDuckId;

    /// <summary>
    /// Scans every cell and zeroes those holding id, freeing the duck's whole span.
    /// </summary>
    public void FreeDuckSlot(int id)
    {
        for (int c = 0; c < 5; c++)
        {
            for (int r = 0; r < 3; r++)
            {
                if (_duckArray[r, c] == id)
                {
                    _duckArray[r, c] = 0;
                }
            }
        }
    }

    private void Awake()
    {
        used = new bool[dPoints.Length];
        _duckArray = new int[3, 5];
    }

    /// <summary>
    /// Fisher-Yates shuffle in place: each position i swaps with a random index from i to the end.
    /// A new System.Random is created on every call.
    /// </summary>
    public void Shuffle<T>(List<T> list)
    {
        System.Random ran = new System.Random();

        int n = list.Count;
        for (int i = 0; i < n; i++)
        {
            int r = i + ran.Next(n - i);
            T ran_value = list[r];
            list[r] = list[i];
            list[i] = ran_value;
        }
    }

    /// <summary>
    /// Example row [0, 0, 7, 0, 0]: columns 0 and 1 count val up to 2, and occupied column 2 adds a
    /// run of 2 at column 0 and resets the counters. Columns 3 and 4 start a new run, which the
    /// check after the loop adds as 2 at column 3. The run length is cast straight to DuckTypes, so
    /// the enum's numeric value is the width in cells.
    /// </summary>
    List<DuckSlots> IndexDuckField()
    {
        List<DuckSlots> resultDuckSlots = new List<DuckSlots>();

        for (int r = 0; r < 3; r++)
        {
            int val = 0;
            int idx = -1;

            for (int c = 0; c < 5; c++)
            {
                // Capture beginning
                if (idx == -1 && _duckArray[r, c] == 0)
                {
                    idx = c;
                }

                // Any duck id, or max slot
                if (_duckArray[r, c] > 0 || val > 4)
                {
                    // An occupied cell with no run before it only resets the start index.
                    if (val > 0)
                    {
                        resultDuckSlots.Add(new DuckSlots()
                        {
                            DuckType = (DuckTypes)val,
                            colIdx = idx,
                            rowIndex = r,
                        });

                        if (_duckArray[r, c] == 0)
                        {
                            // Reset new start
                            idx = c;
                            val = 1;
                        }
                        else
                        {
                            // Reset To init;
                            val = 0;
                            idx = -1;
                        }
                    }
                    else
                    {
                        // just reset to init
                        idx = -1;
                    }
                }
                else
                {
                    val++;
                }
            }

            if (val > 0 && idx != -1)
            {
                resultDuckSlots.Add(new DuckSlots()
                {
                    DuckType = (DuckTypes)val,
                    colIdx = idx,
                    rowIndex = r
                });
            }
        }

        // Shuffling makes the first fitting run in SpawnDuckNew a random one.
        Shuffle<DuckSlots>(resultDuckSlots);
        return resultDuckSlots;
    }

    bool AllocateDuck()
    {
        return false;
    }

    public void StartRound()
    {
        IndexDuckField();
        spawnCoroutine = StartCoroutine(SpawnLoop());
    }

    public void StopRound()
    {
        if (spawnCoroutine != null)
            StopCoroutine(spawnCoroutine);
    }

    private IEnumerator SpawnLoop()
    {
        yield return new WaitForSeconds(1f);

        while (true)
        {
            SpawnDuckNew();
            yield return new WaitForSeconds(Random.Range(spawnDelayMin, spawnDelayMax));
        }
    }

    private void SpawnDuckNew()
    {
        List<DuckSlots> slots = IndexDuckField();

        var duckType = ChooseDuckType();

        // If no run is wide enough, this call spawns nothing.
        foreach (var slot in slots)
        {
            // Káčer se do volného úseku vejde
            if (slot.DuckType >= duckType.DuckSlotType)
            {
                // počet možných začátků v úseku
                int off = slot.DuckType - duckType.DuckSlotType + 1;

                // Example: a run of 4 at row 1, column 0 and a duck of width 2 give off = 3, so r
                // is 0, 1 or 2. With r = 1 the duck takes columns 1 and 2. offs picks one of those
                // two cells for the spawn position, e.g. dPoints[5 + 0 + 1 + 1] = dPoints[7].
                int r = Random.Range(0, off);
                int offs = Random.Range(0, (int)duckType.DuckSlotType);

                // index
                Vector3 spawnPos = dPoints[slot.rowIndex * 5 + slot.colIdx + r + offs].position;

                // we have a position
                GameObject duckObject = Instantiate(duckType.prefab, spawnPos, Quaternion.identity);

                maxDuckId += 1;

                var duck = duckObject.GetComponent<Duck>();
                duck.DuckId = maxDuckId;
                duck.spawner = this;
                // Target uses the spawner to free the duck's cells when it is hit.
                duckObject.GetComponentInChildren<Target>().spawner = this;

                // nastavit hodnoty
                for (int i = slot.colIdx + r; i < slot.colIdx + r + (int)duckType.DuckSlotType; i++)
                {
                    // The cells are marked straight after Instantiate, so the next spawn sees them
                    // taken.
                    _duckArray[slot.rowIndex, i] = maxDuckId;
                }

                return;
            }
        }
    }

    /// <summary>
    /// Weighted pick: weights 1 and 3 give a total of 4. With r = 2.5 the first check fails and
    /// leaves 1.5, which is below 3, so the second type is chosen. Random.Range can return the
    /// total itself, and that case falls through to the first type.
    /// </summary>
    private DuckType ChooseDuckType()
    {
        float total = 0f;
        foreach (var d in allowedDucks)
        {
            total += d.spawnProbability;
        }

        float r = Random.Range(0f, total);
        foreach (var d in allowedDucks)
        {
            if (r < d.spawnProbability) return d;
            r -= d.spawnProbability;
        }

        // fallback
        return allowedDucks[0];
    }

    /// <summary>
    /// Indexes outside used are ignored.
    /// </summary>
    public void FreeSpot(int index)
    {
        if (index >= 0 && index < used.Length)
            used[index] = false;
    }
}
