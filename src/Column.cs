/*
 * Animates one slot reel made of image tiles that loop vertically. Start builds the tiles, Reset
 * arms a new spin, and RandomScroll, driven each frame by BaseGame.Update, speeds up and moves
 * every tile, giving tiles that leave the band new random icons. StopScroll supplies the landing
 * icons and later sets a stop flag, after which recycled tiles take icons from the result list and
 * are named "1". When such a tile reaches the stop line the reel halts, ModifyPos snaps all tiles
 * into slots, and onSpinOver reports the column 0.3 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Column : MonoBehaviour
{
    public Action<Column> onSpinOver;

    public Sprite[] icons;

    public Material mat;

    private float _delay = 0;

    /// <summary>
    /// Pixels moved per frame; starts at 1 on Reset and is capped at 20.
    /// </summary>
    private float _speed = 1;
    /// <summary>
    /// Set by StopScroll after its delay; from then on recycled tiles draw from _result and the
    /// reel may halt.
    /// </summary>
    private bool _stopFlag = false;
    /// <summary>
    /// Cleared when the reel lands, which makes RandomScroll do nothing until the next Reset.
    /// </summary>
    private bool _running = false;

    /// <summary>
    /// Landing icons; the scroll methods rotate this list instead of emptying it, so it keeps its
    /// count and its values cycle through recycled tiles.
    /// </summary>
    private LinkedList<int> _result = new LinkedList<int>(); 
    private int[] _resultArray;

    public int[] resultArray => _resultArray;

    private int _colIndex = 0;

    public int colIndex => _colIndex;

    void Awake()
    {
        // The column index is the position among its siblings, read once in Awake.
        _colIndex = transform.GetSiblingIndex();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Builds row * 2 tiles stacked upward from the origin; with row 3 and iconSize 100 the six
        // tile centres sit at 50, 150, 250, 350, 450 and 550.
        for (var i = 0; i < GameUtil.Instance.row * 2; i++)
        {
            var icon = icons[GetRandomIcon()];
            var go = new GameObject
            {
                transform =
                {
                    parent = this.transform,
                    localScale = Vector3.one
                }
            };
            var img = go.AddComponent<Image>();

            img.material = mat;
            img.raycastTarget = false;

            img.sprite = icon;
            img.SetNativeSize();
            (go.transform as RectTransform).anchoredPosition = new Vector2(0, (i + 1) * GameUtil.Instance.iconSize - GameUtil.Instance.iconSize * 0.5f);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public int GetRandomIcon()
    {
        return GameUtil.Instance.GetRow3RandomIcon();
    }

    public void Reset()     // 重置方法
    {
        _result.Clear();


        _speed = 1;
        _delay = 0;
        _stopFlag = false;
        _running = true;
        foreach (Transform child in transform)
        {
            // Tile names act as flags: "-1" marks a random icon and "1" a result icon, which is
            // what the stop checks look for.
            child.name = "-1";
            // Kills the landing tweens from ModifyPos so they do not fight the per-frame movement.
            child.DOKill();
            child.localScale = Vector3.one;
        }
    }

    public void StopAll()
    {
        foreach (Transform child in transform)
        {
            child.DOKill();
        }
    }

    public void RandomScroll(float delay, bool upOrDown)      // 随机滚动方法
    {
        if (!_running)
        {
            return;
        }
        _delay = delay + 0.1f;
        if (_delay < delay)
        {
            return;
        }
        // Starting from 1, the speed passes 20 after 48 frames (1 + 0.4 * 48 = 20.2) and is then
        // held at 20.
        if (_speed < 20)
        {
            _speed += 0.4f;
        }
        else
        {
            _speed = 20;
        }
        if (upOrDown)
        {
            UpScroll();
        }
        else
        {
            DownScroll();
        }
    }

    private void UpScroll()     // 向上滚动方法
    {
        foreach (Transform child in transform)
        {
            var rect = child as RectTransform;

            // Going up, the reel stops once a result tile is above row - 0.25 tiles; with row 3
            // and iconSize 100 that is y > 275.
            if (_stopFlag && child.name == "1" && rect.anchoredPosition.y > GameUtil.Instance.iconSize * (GameUtil.Instance.row - 0.25f))
            {
                _running = false;
                ModifyPos(true);
            }
            else
            {
                rect.anchoredPosition = new Vector2(0, rect.anchoredPosition.y + _speed);

                // A tile past row + 0.5 tiles (350 in the example) moves down by the strip height
                // row * 2 * iconSize (600), so 360 becomes -240, and gets a new icon.
                if (rect.anchoredPosition.y > GameUtil.Instance.iconSize * (GameUtil.Instance.row + 0.5f))
                {
                    int code = -1;
                    if (_stopFlag && _result.Count > 0)
                    {
                        // The last value is taken and put back at the front, so tiles going up
                        // receive the results from the end of the list backward.
                        code = _result.Last.Value;
                        _result.RemoveLast();
                        child.name = "1";
                        _result.AddFirst(code);
                    }
                    else
                    {
                        code = GetRandomIcon();
                    }
                    var img = child.GetComponent<Image>();
                    img.material = mat;
                    img.sprite = icons[code];
                    img.SetNativeSize();
                    rect.anchoredPosition = new Vector2(0, rect.anchoredPosition.y - GameUtil.Instance.row * 2 * GameUtil.Instance.iconSize);
                }
            }
        }
    }

    private void DownScroll()   // 向下滚动方法
    {
        foreach (Transform child in transform)
        {
            var rect = child as RectTransform;

            // Going down, the reel stops once a result tile falls below a quarter tile (y < 25
            // with iconSize 100); the return leaves the remaining tiles unmoved this frame.
            if (_stopFlag && child.name == "1" && rect.anchoredPosition.y < GameUtil.Instance.iconSize * 0.25f)
            {
                _running = false;
                ModifyPos(false);
                return;
            }
            else
            {
                rect.anchoredPosition = new Vector2(0, rect.anchoredPosition.y - _speed);

                // A tile lower than half a tile below the origin (-50) jumps up by row * 2 *
                // iconSize, e.g. -55 becomes 545.
                if (rect.anchoredPosition.y < -GameUtil.Instance.iconSize * 0.5f)
                {
                    int code = -1;
                    if (_stopFlag && _result.Count > 0)
                    {
                        // Takes from the front and re-adds at the back, so results feed in list
                        // order.
                        code = _result.First.Value;
                        _result.RemoveFirst();
                        child.name = "1";
                        _result.AddLast(code);
                    }
                    else
                    {
                        code = GetRandomIcon();
                    }

                    var img = child.GetComponent<Image>();
                    img.material = mat;
                    img.sprite = icons[code];
                    img.SetNativeSize();
                    rect.anchoredPosition = new Vector2(0, rect.anchoredPosition.y + GameUtil.Instance.row * 2 * GameUtil.Instance.iconSize);
                }
            }
        }
    }

    /// <summary>
    /// 调整所有节点的位置
    /// </summary>
    /// <param name="upOrDown">向上修改？</param>
    private void ModifyPos(bool upOrDown)
    {
        AudioManager.Instance.PlaySoundEffect("gem-" + (_colIndex + 1));
        var list = new List<RectTransform>();
        foreach (Transform child in transform)
        {
            list.Add(child as RectTransform);
        }
        // Sorts tiles by height, lowest first, so index i is the i-th slot from the bottom.
        list.Sort((x, y) => x == y ? 0 : x.anchoredPosition.y > y.anchoredPosition.y ? 1 : -1);
        for (var i = 0; i < list.Count; i++)
        {
            var trans = list[i];
            if (upOrDown)
            {
                // Upward landing centres the strip on 0: with row 3 and iconSize 100 the slots run
                // from -250 to 250.
                var pos = (i + 1) * GameUtil.Instance.iconSize - (GameUtil.Instance.row * 2 + 1) * GameUtil.Instance.iconSize * 0.5f;
                trans.DOKill();

                trans.DOAnchorPosY(pos, 0.25f);
            }
            else
            {
                // Downward landing restores the layout from Start, slots 50 to 550 in the example.
                var pos = (i + 1) * GameUtil.Instance.iconSize - GameUtil.Instance.iconSize * 0.5f;
                trans.DOKill();

                trans.DOAnchorPosY(pos, 0.25f);
            }
            // Sibling order is made to match height order.
            trans.SetSiblingIndex(i);
        }

        // 所有节点位置修改完成后
        StartCoroutine(DelayCall(onSpinOver, 0.3f));
    }

    private IEnumerator DelayCall(Action<Column> callBack, float delay)
    {
        yield return new WaitForSeconds(delay);
        callBack?.Invoke(this);
    }

    public void StopScroll(float delay, LinkedList<int> result)
    {
        // The caller's list is kept, not copied, so the rotation during scrolling changes that
        // list; _resultArray keeps the order as given.
        _result = result;

        _resultArray = new int[_result.Count];
        _result.CopyTo(_resultArray, 0);
        // The stop flag is set delay * 0.2 seconds later; BaseGame passes the column index, so
        // column 4 starts stopping 0.8 seconds after column 0.
        StartCoroutine(DelayCall((c) =>
        {
            _stopFlag = true;
        }, delay * 0.2f));
    }
}
