/*
 * A lazily created single instance holds a bet ladder and turns a player level into the list of
 * bets on offer and a timed coin reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelUpData
{
    private List<int> m_Bets = new List<int>() { 2, 5, 10, 15, 20, 20, 25, 25, 50, 50, 50, 50, 50, 50, 100, 100, 100, 100, 100, 150, 150, 150, 150, 150, 200, 200, 200, 200, 200, 250, 250, 250, 250, 250, 300, 300, 300, 300, 300, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 1000 };
    private static LevelUpData m_Instance;

    private LevelUpData()
    {
    }

    public static LevelUpData Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LevelUpData();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// 获取在该等级下所有可选押注列表
    /// </summary>
    public List<int> GetAllBetsByLv(int lv)
    {
        List<int> betTemp = new List<int>() { 1 };

        for (int i = 0; i < m_Bets.Count; i++)
        {
            // Only the first lv entries are considered, and a value equal to the previous one is
            // skipped: lv = 6 yields 1, 2, 5, 10, 15, 20.
            if (i <= lv-1 && betTemp[betTemp.Count-1] != m_Bets[i])
            {
                betTemp.Add(m_Bets[i]);
            }
        }

        return betTemp;
    }

    /// <summary>
    /// 获取间隔为10级的限时奖励的金币
    /// </summary>
    public int GetCountTimeRewards(int lv)
    {
        // Rounds the level up to a block of ten: levels 1–10 give 100 and level 11 gives 200.
        return Mathf.CeilToInt(lv / 10f) * 100;
    }
}
