/*
 * Reads the player's saved level, XP and coins from PlayerPrefs, falling back to the default
 * constants when a key is absent. It also derives level-based numbers: the XP needed to fill a
 * level, the coin cost of unlocking a slot early and the coins given for a level-up.
 */
using UnityEngine;

public class GameDataUtil
{
    public const string KEY_COUNT_DOWN_TIME = "countDownTime";
    public const string KEY_LEVEL = "level";
    public const string KEY_XP = "XP";
    public const string KEY_COIN = "coin";

    public const string KEY_UNLOCK = "unlock";
    public const string KEY_SOUND = "sound";
    public const string KEY_ADS = "ads";

    public const int DEFAULT_COIN = 5000;
    public const int DEFAULT_LV = 1;
    public const int DEFAULT_XP = 0;
    public const int DEFAULT_SOUND = 1;
    public const int DEFAULT_UNLOCK = 0;

    /// <summary>
    /// 获取玩家当前等级
    /// </summary>
    public static int GetLv()
    {
        return PlayerPrefs.GetInt(KEY_LEVEL, DEFAULT_LV);
    }

    /// <summary>
    /// 获取玩家当前大厅经验值
    /// </summary>
    public static int GetXP()
    {
        return PlayerPrefs.GetInt(KEY_XP, DEFAULT_XP);
    }

    /// <summary>
    /// 获取玩家当前金币数
    /// </summary>
    public static int GetCoin()
    {
        return PlayerPrefs.GetInt(KEY_COIN, DEFAULT_COIN);
    }

    /// <summary>
    /// 这个等级需要填满的大厅经验值
    /// </summary>
    public static int GetMaxXPByLevel(int lv)
    {
        //默认第一级
        int Lv_1 = 1250;
        //默认第二级
        int Lv_2 = 1000;

        if (lv == 1)
        {
            return Lv_1;
        }
        else if (lv == 2)
        {
            return Lv_2;
        }

        //储存历史等级大厅经验值
        int[] temp = new int[lv];
        temp[0] = Lv_1;
        temp[1] = Lv_2;

        //递归初始化
        for (int i = 2; i < lv; i++)
        {
            // Each level past the second needs the sum of the two before it: for lv = 4 the array
            // fills as 1250, 1000, 2250, 3250, and 3250 is returned.
            temp[i] = temp[i - 1] + temp[i - 2];
        }

        return temp[lv - 1];
    }

    public static int GetUnlockCoin(int slotRequireLv)
    {
        // Costs 5000 coins per missing level: a slot needing level 5 at player level 3 costs 2 ×
        // 5000 = 10000, and it is 0 when the levels match.
        return (slotRequireLv - GetLv()) * DEFAULT_COIN;
    }

    public static int GetLevelUpRewards(int lv)
    {
        // Level 1 gives 0 coins and level 3 gives 100.
        return (lv - 1) * 50;
    }
}
