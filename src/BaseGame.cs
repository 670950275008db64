/*
 * Runs one spin of a slot machine over an array of Column objects. StartScroll either charges
 * coins or uses up a free spin, resets every column and starts scrolling, Update moves the columns
 * each frame, and StopScroll is scheduled 2.5 seconds later to give each column its landing icons.
 * Each column reports back through onSpinOver, and when all have stopped OnColumnSpinOver grants
 * XP, asks CheckResult about wins and may chain the next free spin through AutoSpin. Coins, XP,
 * bet, lines and the free-spin counter live in GameUtil.Instance and PlayerPrefs, and the Action
 * fields let UI code refresh after each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BaseGame : MonoBehaviour
{
    public Action onSpinEnd;
    public Action onUpdateCoin;
    public Action onUpdateXP;
    public Action onShowFreeSpin;
    public Action<int, int> onHideFreeSpin;
    public Action onUpdateFreeSpinCount;

    public Column[] cols;

    public Transform rectContainer;
    public Transform linesContainer;

    protected bool _scrollEnable = false;

    /// <summary>
    /// Per-column direction passed to Column.RandomScroll; entries default to false, which selects
    /// downward scrolling, and the size of 5 means cols may hold at most five columns.
    /// </summary>
    protected bool[] _scrollDirection = new bool[5];


    /// <summary>
    /// Stopped columns keyed by their colIndex, cleared at each StartScroll.
    /// </summary>
    protected Dictionary<int, Column> _result = new Dictionary<int, Column>();
    protected bool _isStopped = false;
    /// <summary>
    /// Counts columns that have finished this round; the round ends when it equals
    /// GameUtil.Instance.col.
    /// </summary>
    private int _overNum = 0;

    protected int _runTime = 0;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        foreach (var col in cols)
        {
            col.onSpinOver = OnColumnSpinOver;
        }
        EnableChildren(linesContainer, false);
        EnableChildren(rectContainer, false);
    }
    protected virtual void OnColumnSpinOver(Column col)
    {
        _result[col.colIndex] = col;
        _overNum++;
        if (_overNum == GameUtil.Instance.col)
        {
            // 本轮scroll结束
            _scrollEnable = false;

            // XP grows by lines times bet on paid spins only; for example 20 lines at a bet of 5
            // adds 100 XP.
            if (!GameUtil.Instance.isFreeSpin)
            {
                var xp = PlayerPrefs.GetInt("XP", GameDataUtil.DEFAULT_XP);
                xp += GameUtil.Instance.selectedLine * GameUtil.Instance.selectedBet;
                PlayerPrefs.SetInt("XP", xp);
                PlayerPrefs.Save();
                onUpdateXP?.Invoke();
            }

            // When CheckResult returns false, the end sound plays and AutoSpin(0) goes straight to
            // its free-spin check.
            if (!CheckResult())
            {
                AudioManager.Instance.PlaySoundEffect("SpinEnd");
                StartCoroutine(AutoSpin(0));
            }
            // onSpinEnd is raised only when no free spins remain, so it is not raised between the
            // spins of a free-spin run.
            if (GameUtil.Instance.freeSpin == 0)
            {
                onSpinEnd?.Invoke();
            }

        }
    }
    public virtual IEnumerator AutoSpin(float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        // With free spins left, the round's win is reset and the next spin starts after a further
        // 0.5 seconds; otherwise nothing happens.
        if (GameUtil.Instance.freeSpin > 0)
        {

            StartCoroutine(DelayCall(() =>
            {
                GameUtil.Instance.spinWinCoin = 0;
                onUpdateCoin?.Invoke();
                StartScroll();
            }, 0.5f));
        }
    }

    public virtual void StartScroll()
    {
        if (_isStopped)
        {
            return;
        }
        GameUtil.Instance.spinWinCoin = 0;
        _isStopped = false;
        // Cancels pending DelayCall and AutoSpin coroutines from the previous round, including a
        // StopScroll that has not yet run.
        StopAllCoroutines();
        EnableChildren(rectContainer, false);
        EnableChildren(linesContainer, false);
        // ShowLine raises the lines container to sibling index 2; a new spin puts it back at index
        // 1.
        linesContainer.SetSiblingIndex(1);
        AudioManager.Instance.PlayMusic("scrollBGM");

        // A free spin only decrements the counter, while a paid spin deducts lines times bet from
        // the stored coins, e.g. 10 lines at bet 2 removes 20.
        if (GameUtil.Instance.freeSpin > 0)
        {
            GameUtil.Instance.freeSpin--;
            GameUtil.Instance.isFreeSpin = true;
            onUpdateFreeSpinCount?.Invoke();
        }
        else
        {
            GameUtil.Instance.isFreeSpin = false;
            var coin = PlayerPrefs.GetInt("coin", GameDataUtil.DEFAULT_COIN) - GameUtil.Instance.selectedLine * GameUtil.Instance.selectedBet;
            PlayerPrefs.SetInt("coin", coin);
            PlayerPrefs.Save();
            onUpdateCoin?.Invoke();
        }
        // Column.Reset clears each column's stop flag and marks it running, which RandomScroll
        // needs before it moves anything.
        _overNum = 0;
        _result.Clear();
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].Reset();
        }
        _scrollEnable = true;


        // Landing results are delivered 2.5 seconds after the spin starts.
        StartCoroutine(DelayCall(StopScroll, 2.5f));
    }

    protected virtual bool CheckResult()
    {
        // The base version only stops the scroll music and reports that there is nothing to show.
        AudioManager.Instance.StopMusicByPath("scrollBGM");
        return false;
    }

    protected virtual void Update()
    {
        if (_scrollEnable)
        {
            for (int i = 0; i < cols.Length; i++)
            {
                // The column index doubles as the delay argument.
                cols[i].RandomScroll(i, _scrollDirection[i]);
            }
        }
    }

    protected virtual IEnumerator DelayCall(Action callBack, float delay)
    {
        yield return new WaitForSeconds(delay);
        callBack?.Invoke();
    }

    protected virtual void EnableChildren(Transform container, bool enable)
    {
        // Every child of container must carry a UILineRenderer; its tweens are killed and alpha
        // restored to 1 so a faded line shows fully the next time it is enabled.
        for (var i = 0; i < container.childCount; i++)
        {
            var child = container.GetChild(i);
            child.DOKill();
            var line = child.GetComponent<UILineRenderer>();
            line.DOKill();
            var color = line.color;
            color.a = 1;
            line.color = color;
            line.enabled = enable;
        }
    }

    public virtual void StopScroll()
    {
        // Each column receives a fixed list of three icon indices; passing the column index as
        // delay makes Column.StopScroll set the stop flags 0.2 seconds apart from left to right.
        var result1 = new LinkedList<int>(new int[] { 2, 11, 1 });
        var result2 = new LinkedList<int>(new int[] { 3, 2, 8 });
        var result3 = new LinkedList<int>(new int[] { 4, 11, 2 });
        var result4 = new LinkedList<int>(new int[] { 5, 2, 9 });
        var result5 = new LinkedList<int>(new int[] { 6, 3, 11 });

        cols[0].StopScroll(0, result1);
        cols[1].StopScroll(1, result2);
        cols[2].StopScroll(2, result3);
        cols[3].StopScroll(3, result4);
        cols[4].StopScroll(4, result5);
    }

    public virtual void ShowGetLines()
    {
        EnableChildren(linesContainer, false);

    }

    public virtual void ShowLine(int count)
    {
        linesContainer.SetSiblingIndex(2);
        for (var i = 0; i < linesContainer.childCount; i++)
        {
            // Children with an index below count are shown, e.g. count 3 shows children 0, 1 and 2
            // and hides the rest.
            linesContainer.GetChild(i).GetComponent<UILineRenderer>().enabled = i < count;
        }
    }
    public virtual void StopLinesAnim()
    {
    }
}
