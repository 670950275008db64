/*
 * Scores and displays one five-column, three-row slot round. CheckResult walks the selected
 * paylines with CheckOneLine and the whole grid with CheckScatter, each adding to
 * GameUtil.spinWinCoin and appending entries to _lines. It then saves coins, settles free spins
 * and XP in PlayerPrefs and starts ShowWins when any win exists. ShowWins and ShowRewardsOneLine
 * cycle through _lines with coroutines and DOTween fades, while StopScroll picks each column's
 * three stopping icons. Symbol 0 acts as wild, 11 as scatter and 1 to 10 as regular symbols.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Row3Game : BaseGame
{
    /// <summary>
    /// Rebuilt by each CheckResult; payline wins come first, and the scatter entry (lineIndex -1)
    /// can only be last because CheckScatter runs after the lines.
    /// </summary>
    List<Lines> _lines = new List<Lines>();
    /// <summary>
    /// Position in _lines of the entry ShowRewardsOneLine shows next; _showCells selects its line
    /// or cell phase.
    /// </summary>
    int _showLineIndex;
    bool _showCells;

    protected virtual void Awake()
    {
        // Sets the shared row count to this game's three rows.
        GameUtil.Instance.row = 3;
    }

    protected override bool CheckResult()
    {
        base.CheckResult();
        _lines.Clear();
        PayTables.PayTableVal payTable = PayTables.Instance.GetPayTableVal(GameUtil.Instance.slotLevel);

        for (int k = 0; k < payTable.lineNum;k++)
        {
            if (k < GameUtil.Instance.selectedLine)
            {
                List<int> positions = GameUtil.Instance.row3linesPoints[k];
                CheckOneLine(k,positions, payTable);
            }
        }
        CheckScatter(payTable);

        // The stored coin total grows by this spin's win, free spins included.
        int coinTotal = GameDataUtil.GetCoin() + GameUtil.Instance.spinWinCoin;
        PlayerPrefs.SetInt("coin", coinTotal);
        if (onUpdateCoin != null)
            onUpdateCoin();
        if (GameUtil.Instance.isFreeSpin)
        {
            GameUtil.Instance.freeSpinsWinCoin += GameUtil.Instance.spinWinCoin;
            // A free-spin round ends when the counter is 0: onHideFreeSpin receives the spin count
            // and round win before both are reset, and XP grows by selectedLine × selectedBet,
            // e.g. 20 lines at bet 5 give 100.
            if (GameUtil.Instance.freeSpin == 0)
            {
                GameUtil.Instance.isFreeSpin = false;
                print("在"+GameUtil.Instance.maxSpins+"中共赢得: " + GameUtil.Instance.freeSpinsWinCoin);
                if (onShowFreeSpin != null)
                    onShowFreeSpin();

                if (onHideFreeSpin != null)
                    onHideFreeSpin(GameUtil.Instance.maxSpins, GameUtil.Instance.freeSpinsWinCoin);
                GameUtil.Instance.maxSpins = 0;
                GameUtil.Instance.freeSpinsWinCoin = 0;
                int xp = GameDataUtil.GetXP();
                xp += GameUtil.Instance.selectedLine * GameUtil.Instance.selectedBet;
                PlayerPrefs.SetInt("XP", xp);
                if (onUpdateXP != null)
                    onUpdateXP();
                print( "加经验：" + (GameUtil.Instance.selectedLine * GameUtil.Instance.selectedBet )+ "   " + xp);
            }
        }
        // Flushes the coin and XP writes to storage.
        PlayerPrefs.Save();
        if (_lines.Count > 0)
        {
            ShowWins();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scatters count anywhere on the 5×3 grid, not along lines. Three, four, and five or more
    /// award freeSpins[3], [4] and [5], added to both the remaining spins and the round total; e.g.
    /// four scatters add freeSpins[4]. Fewer than three adds no entry, and scatters add no coins
    /// here.
    /// </summary>
    protected virtual void CheckScatter(PayTables.PayTableVal payVal)
    {
        List<Vector2> result = new List<Vector2>();
        for (int col = 0; col < 5; col++)
        {
            for (int row = 0; row < 3; row++)
            {
                if (_result[col].resultArray[row] == 11)
                {
                    result.Add(new Vector2(col, row));
                }
            }
        }
        int count = result.Count;
        if (count >= 3)
        {
            int spins = 0;
            if (count >= 5)
            {
                spins = payVal.freeSpins[5];
            }
            else if (count == 4)
            {
                spins = payVal.freeSpins[4];
            }
            else if (count == 3)
            {
                spins = payVal.freeSpins[3];
            }
            if (count > 0)
            {
                Lines lw = new Lines();
                lw.lineIndex = -1;
                lw.scatters = result;
                _lines.Add(lw);
            }
            GameUtil.Instance.freeSpin += spins;
            GameUtil.Instance.maxSpins += spins;
            print("\t Total spins:" + GameUtil.Instance.maxSpins + "   current spins: " + GameUtil.Instance.freeSpin);
        }
    }
    protected virtual void CheckOneLine(int lineIndex, List<int> positions, PayTables.PayTableVal payVal)
    {
        // Reads the symbol at row positions[col] in each column, from left to right.
        int[] vals = new int[]
        {
            _result[0].resultArray[positions[0]],
            _result[1].resultArray[positions[1]],
            _result[2].resultArray[positions[2]],
            _result[3].resultArray[positions[3]],
            _result[4].resultArray[positions[4]]
        };
        // consultKey becomes the first regular symbol from the left, skipping wilds; it stays -1
        // when a scatter comes first or all five are wild. {0,0,5,…} gives 5; {0,11,5,…} gives -1.
        int consultKey = -1;
        for (int n = 0; n < 5; n++)
        {
            int key = vals[n];
            if (key == 11)
                break;
            if (key > 0 && key < 11)
            {
                consultKey = key;
                break;
            }
        }


        // Without a regular symbol the leading wild run pays alone: {0,0,11,…} has 2 wilds and
        // pays wild[1] if that is above 0, not multiplied by the bet.
        if (consultKey == -1)
        {
            int wild = 0;
            for (int p = 0; p < 5; p++)
            {
                if (vals[p] == 0)
                    wild++;
                else
                    break;
            }
            if (wild > 0 && payVal.wild[wild - 1] > 0)
            {
                GameUtil.Instance.spinWinCoin += payVal.wild[wild - 1];
                Lines lw = new Lines();
                lw.lineIndex = lineIndex;
                lw.count = wild;
                _lines.Add(lw);

            }

        }

        // For every key other than consultKey GetPayTableCount returns count 0, so only the
        // consult symbol can add a win here.
        foreach (int key in payVal.pay.Keys)
        {
            int count = 0, money = 0;

            GetPayTableCount(key, vals, consultKey, payVal, ref count, ref money);
            if (count > 0)
            {
                GameUtil.Instance.spinWinCoin += money;
                Lines lw = new Lines();
                lw.lineIndex = lineIndex;
                lw.count = count;
                _lines.Add(lw);
            }
        }
    }

    /// <summary>
    /// Measures the run from the left while symbols equal key or are wild, counting the wilds in
    /// it. A table entry for that length pays pay[key][length] × selectedBet plus wild[wilds-1]
    /// unscaled. Example: key 5, {0,5,5,2,5}, pay[5][3]=10, bet 2, wild[0]=1 gives count 3 and 21
    /// coins. A length without an entry sets both outputs to 0.
    /// </summary>
    private void GetPayTableCount(int key, int[] values, int consult, PayTables.PayTableVal payVal, ref int cont, ref int coin)
    {
        int count = 0;
        int wild = 0;
        for (int i = 0; i < 5; i++)
        {
            int value = values[i];
            if (value != key && value != 0)
                break;
            if (value == 0)
                wild++;
            if (key == consult)
                count++;
        }
        if (payVal != null && payVal.pay[key].ContainsKey(count))
        {
            int wildMoney = wild > 0 ? payVal.wild[wild - 1] : 0;
            cont = count;
            coin = payVal.pay[key][count] * GameUtil.Instance.selectedBet + wildMoney;


        }
        else
        {
            coin = 0;
            cont = 0;
        }

    }

    public override void StopScroll()
    {

        // Counts stops; every fifth stop at player level 10 or above uses a random preset from
        // row3DefaultLine, one Vector3 of three icons per column, and it needs at least one entry
        // per column. Other stops draw random icons.
        _runTime++;
        if (GameDataUtil.GetLv() >= 10 && _runTime % 5 == 0)
        {
            int random = UnityEngine.Random.Range(0, GameUtil.Instance.row3DefaultLine.Count);
            List<Vector3> defaultLine = GameUtil.Instance.row3DefaultLine[random];

            // Half the time each column's first and third icons swap, and the swapped vectors are
            // written back into that preset list.
            if (UnityEngine.Random.value > 0.5f)
            {
                for (int m = 0; m < 5; m++)
                {
                    Vector3 m2 = defaultLine[m];
                    float f = m2.x;
                    m2.x = m2.z;
                    m2.z = f;
                    defaultLine[m] = m2;
                }
            }
            for (int i = 0; i < cols.Length; i++)
            {
                Vector3 m2 = defaultLine[i];
                LinkedList<int> linkedList = new LinkedList<int>();
                linkedList.AddLast((int)m2.x);
                linkedList.AddLast((int)m2.y);
                linkedList.AddLast((int)m2.z);

                cols[i].StopScroll(i, linkedList);
            }
        }
        else
        {
            // Each column gets three different icons: s is redrawn until it differs from f, then t
            // until it differs from both, so a column must be able to return at least three
            // distinct icons for these loops to end.
            for (int j = 0; j < cols.Length; j++)
            {
                Column col = cols[j];
                LinkedList<int> linkedList = new LinkedList<int>();
                int f = col.GetRandomIcon();
                int s = col.GetRandomIcon();
                int t = col.GetRandomIcon();
                while (true)
                {
                    if (s != f)
                        break;
                    s = col.GetRandomIcon();
                }
                while (true)
                {
                    if (t != f && t != s)
                        break;
                    t = col.GetRandomIcon();
                }
                linkedList.AddLast(f);
                linkedList.AddLast(s);
                linkedList.AddLast(t);
                col.StopScroll(j, linkedList);
            }
        }
    }

    private void ShowWins()
    {
        // Enables every winning payline's renderer, stopping any tween still running on it, then
        // chooses how the display continues.
        AudioManager.Instance.PlaySoundEffect("winning");
        foreach (Lines lw in _lines)
        {
            if (lw.lineIndex != -1)
            {
                UILineRenderer r = linesContainer.GetChild(lw.lineIndex).GetComponent<UILineRenderer>();
                r.DOKill();
                r.enabled = true;
            }
        }
        _showLineIndex = 0;
        _showCells = false;
        // A lone scatter win is shown at once.
        if (_lines.Count == 1 && _lines[0].scatters != null)
        {
            StartCoroutine(ShowRewardsOneLine(0));

        }
        else
        {
            linesContainer.SetAsLastSibling();

            // When a scatter win exists, the list is cut to that entry alone and shown after 2 s,
            // so payline wins are not cycled.
            if (_lines[_lines.Count - 1].lineIndex == -1)
            {
                Lines last = _lines[_lines.Count - 1];
                _lines = new List<Lines>() {last};
                StartCoroutine(ShowRewardsOneLine(2f));
            }else if (GameUtil.Instance.isFreeSpin)
            {
                // During free spins line wins are not cycled; the next spin starts after 1.5 s.
                StartCoroutine(AutoSpin(1.5f));
            }
            else
            {
                StartCoroutine(ShowRewardsOneLine(1.5f));
            }
        }
    }
    /// <summary>
    /// Each payline takes two calls, switched by _showCells. The first blinks the line with four
    /// 0.5 s fades (2 s in all) and re-enters from the tween callback. The second lights the
    /// winning cells, moves on and re-enters after 2 s. After the last entry it wraps to the first.
    /// </summary>
    IEnumerator ShowRewardsOneLine(float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        AudioManager.Instance.PlaySoundEffect("line");
        // Touch is re-enabled on every step of the display.
        GameUIController.Instance.SetTouchEnable(true);
        linesContainer.SetSiblingIndex(1);
        if (_showLineIndex >= _lines.Count)
        {
            _showLineIndex = 0;
        }
        Lines lw = _lines[_showLineIndex];
        if (lw.lineIndex > -1)
        {
            if (_showCells)
            {
                // Lights the first count cells of the line, found by names of the form
                // "column-row", e.g. "2-1" when the line passes row 1 in column 2.
                List<int> rankIndex = GameUtil.Instance.row3linesPoints[lw.lineIndex];
                for (int i = 0; i < lw.count; i++)
                {
                    UILineRenderer r = rectContainer.Find(i + "-" + rankIndex[i]).GetComponent<UILineRenderer>();
                    r.enabled = true;
                }
                _showLineIndex++;
                _showCells = false;
                StartCoroutine(ShowRewardsOneLine(2f));
            }
            else
            {
                EnableChildren(linesContainer, false);
                EnableChildren(rectContainer, false);
                UILineRenderer lineRenderer = linesContainer.GetChild(lw.lineIndex).GetComponent<UILineRenderer>();
                lineRenderer.enabled = true;
                Sequence sequence = DOTween.Sequence();
                sequence.Append(lineRenderer.DOFade(0, 0.5f));
                sequence.Append(lineRenderer.DOFade(1, 0.5f));
                sequence.Append(lineRenderer.DOFade(0, 0.5f));
                sequence.Append(lineRenderer.DOFade(1, 0.5f));
                sequence.AppendCallback(() =>
                {
                    lineRenderer.DOKill();
                    lineRenderer.enabled = false;
                    StartCoroutine(ShowRewardsOneLine(0));
                });
                _showCells = true;
            }
        }
        else
        {
            // Lights every scatter cell, then hands over instead of restarting the cycle: AutoSpin
            // during free spins, otherwise onShowFreeSpin after 2 s.
            EnableChildren(linesContainer, false);
            EnableChildren(rectContainer, false);
            for (int j = 0; j < lw.scatters.Count; j++)
            {
                int x = (int)lw.scatters[j].x, y = (int)lw.scatters[j].y;
                rectContainer.Find(x + "-" + y).GetComponent<UILineRenderer>().enabled = true;
            }
            _showLineIndex++;
            _showCells = false;
            if (GameUtil.Instance.isFreeSpin)
            {
                StartCoroutine(AutoSpin(2f));
            }
            else
            {
                if (onShowFreeSpin != null)
                    StartCoroutine(DelayCall(onShowFreeSpin, 2f));
            }
        }
    }
    /// <summary>
    /// One win: lineIndex is the payline or -1 for scatters, count the cells paid from the left,
    /// and scatters the (column, row) cells of a scatter win.
    /// </summary>
    public class Lines
    {
        public int lineIndex;
        public int count;
        public List<Vector2> scatters;
    }
}
