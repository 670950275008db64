using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared state of the slot game: the current slot level, the grid, the round's bet and lines, free
/// spins and wins.
/// </summary>
public class GameUtil
{
    public int slotLevel = 1;
    public int row;
    // The number of reels a round waits for.
    public int col = 5;
    public int iconSize = 100;

    public bool isFreeSpin;
    public int freeSpin;
    public int maxSpins;
    public int freeSpinsWinCoin;
    public int spinWinCoin;

    public int selectedLine;
    public int selectedBet;

    /// <summary>
    /// The 20 paylines of the 5×3 grid: the row (0–2) on each reel.
    /// </summary>
    public List<List<int>> row3linesPoints = new List<List<int>>()
    {
        new List<int>() { 1, 1, 1, 1, 1 },
        new List<int>() { 0, 0, 0, 0, 0 },
        new List<int>() { 2, 2, 2, 2, 2 },
        new List<int>() { 0, 1, 2, 1, 0 },
        new List<int>() { 2, 1, 0, 1, 2 },
        new List<int>() { 0, 0, 1, 2, 2 },
        new List<int>() { 2, 2, 1, 0, 0 },
        new List<int>() { 1, 0, 0, 0, 1 },
        new List<int>() { 1, 2, 2, 2, 1 },
        new List<int>() { 1, 0, 1, 2, 1 },
        new List<int>() { 1, 2, 1, 0, 1 },
        new List<int>() { 0, 1, 0, 1, 0 },
        new List<int>() { 2, 1, 2, 1, 2 },
        new List<int>() { 0, 1, 1, 1, 0 },
        new List<int>() { 2, 1, 1, 1, 2 },
        new List<int>() { 1, 1, 0, 1, 1 },
        new List<int>() { 1, 1, 2, 1, 1 },
        new List<int>() { 0, 0, 2, 0, 0 },
        new List<int>() { 2, 2, 0, 2, 2 },
        new List<int>() { 0, 2, 0, 2, 0 },
    };

    /// <summary>
    /// Preset stops: per reel, its three icons from row 0 to row 2.
    /// </summary>
    public List<List<Vector3>> row3DefaultLine = new List<List<Vector3>>()
    {
        // Four 7s along the middle line.
        new List<Vector3>() { new Vector3(3, 7, 5), new Vector3(1, 7, 9), new Vector3(4, 7, 2), new Vector3(6, 7, 10), new Vector3(2, 9, 4) },
        // Three scatters.
        new List<Vector3>() { new Vector3(11, 2, 5), new Vector3(3, 8, 6), new Vector3(8, 1, 11), new Vector3(4, 9, 10), new Vector3(5, 11, 2) },
        // Wilds helping 5s along the top line.
        new List<Vector3>() { new Vector3(5, 3, 8), new Vector3(0, 6, 2), new Vector3(5, 9, 1), new Vector3(0, 4, 7), new Vector3(10, 2, 6) },
    };

    private static GameUtil m_Instance;

    private GameUtil()
    {
    }

    public static GameUtil Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameUtil();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// One of the 12 icons, all equally likely: 0 wild, 1–10 regular, 11 scatter.
    /// </summary>
    public int GetRow3RandomIcon()
    {
        return Random.Range(0, 12);
    }
}
