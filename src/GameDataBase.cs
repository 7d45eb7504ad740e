/*
 * Base game-data component that loads and saves the total play count of all modes in PlayerPrefs
 * under TotalPlayCount.
 */
using UnityEngine;

public class GameDataBase : MonoBehaviour
{
    // Plays of every mode together.
    protected int playCount;

    protected virtual void Start()
    {
    }

    protected virtual void LoadGameData()
    {
        playCount = PlayerPrefs.GetInt("TotalPlayCount", 0);
    }

    protected virtual void SaveGameData()
    {
        PlayerPrefs.SetInt("TotalPlayCount", playCount);
    }
}
