/*
 * Applies one level's spawn settings to the DuckSpawner and starts its round; EndLevel stops
 * spawning and logs the level name. An out-of-range index is ignored and leaves currentLevel
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    [System.Serializable]
    public class LevelData
    {
        public string levelName;
        public List<DuckType> allowedDucks;
        public float spawnDelayMin = 1f;
        public float spawnDelayMax = 2f;
        public float duckSpeed = 2f;
        public float roundDuration = 30f;
    }

    public List<LevelData> levels;
    public DuckSpawner spawner;

    private int currentLevel = 0;

    public void StartLevel(int levelIndex)
    {
        if (levelIndex < 0 || levelIndex >= levels.Count) return;
        currentLevel = levelIndex;

        var data = levels[currentLevel];
        // The list is assigned by reference, so the spawner and the level data share it.
        spawner.allowedDucks = data.allowedDucks;
        spawner.duckSpeed = data.duckSpeed;
        spawner.spawnDelayMin = data.spawnDelayMin;
        spawner.spawnDelayMax = data.spawnDelayMax;

        spawner.StartRound();
    }

    public void EndLevel()
    {
        spawner.StopRound();
        Debug.Log("Level ended: " + levels[currentLevel].levelName);
    }
}
