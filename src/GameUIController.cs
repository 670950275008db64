/*
 * Runs the slot game screen. It wires the bottom-bar buttons and keeps the chosen bet and line
 * count as text in the bottom-bar labels. It slides the bars and slot panel away when a spin
 * starts and back when it ends. It also reacts to events from baseGame: spin end, free-spin start
 * and end, and coin and XP updates. Start must run InitButtons before InitBottom1 and the event
 * subscriptions. Awake publishes the instance through the static Instance so popups such as
 * LevelUpPopUp can call InitBottom1.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it is valid only once this object has awakened, and a second controller
    /// would overwrite it.
    /// </summary>
    public static GameUIController Instance;

    public Button btnHome;
    public Toggle btnMusic;
    public Button btnBuyCoin;

    [Space]
    public RectTransform topBar;

    public RectTransform slotScrollPanel;
    /// <summary>
    /// bottomBar1 holds the buttons, and its labels are read back by GetCurrentBet and
    /// GetCurrentLines; bottomBar2 shows the same labels and stays in place while bottomBar1 slides
    /// away during a spin.
    /// </summary>
    public RectTransform bottomBar1;
    public RectTransform bottomBar2;

    public BaseGame baseGame;

    [Header("Popup UI")]
    public Canvas popCanvas;
    public RectTransform autoSpinTopBar;
    public PayTablePopUp payTablePopPrefab;
    public FreeSpinPopUp freeSpinPopPrefab;
    public FreeSpinOverPopUp freeSpinPopOverPrefab;
    public LevelUpPopUp levelUpPopPrefab;
    
    /// <summary>
    /// Pay table for the current slot level, loaded in InitBottom1; its lineNum is the top of the
    /// line range 1..lineNum.
    /// </summary>
    private PayTables.PayTableVal _payTableVal;
    /// <summary>
    /// Bets allowed at the player's level, indexed by _betIdx; InitBottom1 resets both together.
    /// </summary>
    private List<int> _bets;

    private Button _btnLineReduce;
    private Button _btnLineAdd;
    private Button _btnBetReduce;
    private Button _btnBetAdd;
    private Button _btnPayTable;
    private Button _btnMaxLines;
    private Button _btnSpin;

    /// <summary>
    /// Wraps around: reducing from 0 goes to the last bet, and adding past the end returns to 0.
    /// </summary>
    private int _betIdx;
    
    private void Awake(){
        Instance = this;
    }

    private void Start(){
        InitButtons();
        InitBottom1();
        
        
        // The slot panel starts 600 below, overshoots up to 100 over one second, then settles at
        // 175 at 1.25 s, the same rest position OnSpinOver restores.
        slotScrollPanel.anchoredPosition = new Vector2(0, -600);
        slotScrollPanel.DOAnchorPosY(100, 1).SetDelay(0.1f).SetEase(Ease.OutBack);
        slotScrollPanel.DOAnchorPosY(175, 0.4f).SetDelay(1.25f).SetEase(Ease.OutCubic);

        bottomBar1.anchoredPosition = new Vector2(0, -270);
        bottomBar2.anchoredPosition = new Vector2(0, -200);
        // bottomBar2 snaps into place only after bottomBar1 has finished sliding in.
        bottomBar1.DOAnchorPosY(0, 0.4f).SetDelay(1f).SetEase(Ease.OutCubic).OnComplete(() => {
            bottomBar2.anchoredPosition = new Vector2(0, 0);
        });

        // From here on, baseGame drives the UI: spin end restores the bars, free-spin events show
        // popups and the counter, and coin and XP updates refresh the labels and level bar.
        baseGame.onSpinEnd += OnSpinOver;
        baseGame.onShowFreeSpin += ShowFreeSpin;
        baseGame.onHideFreeSpin += RemoveFreeSpin;
        baseGame.onUpdateFreeSpinCount += UpdateSpinCount;
        baseGame.onUpdateCoin += UpdateCoin;
        baseGame.onUpdateXP += CheckLevelUp;
        
        // Refreshes the labels once so they are right before any baseGame event arrives.
        UpdateCoin();
        UpdateLevelShow();
    }

    private void UpdateCoin()
    {
        // The coin balance goes to the top bar, and the last spin's win goes to the same-named
        // label in both bottom bars.
        SetTextVal(topBar.Find("TxtCoin"), GameDataUtil.GetCoin());
        SetTextVal(bottomBar1.Find("TextWin (1)"), GameUtil.Instance.spinWinCoin);
        SetTextVal(bottomBar2.Find("TextWin (1)"), GameUtil.Instance.spinWinCoin);    
    }
    
    private void OnClickReduceLine(){
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        // Lines wrap: with a lineNum of, say, 20, reducing from 1 gives 0, which becomes 20; the
        // bet stays as read from the label.
        int line = GetCurrentLines()-1;
        if(line<1){line = _payTableVal.lineNum;}
        
        UpdateBottom1(GetCurrentBet(), line);
        // Running line animations stop before baseGame previews the new line count.
        baseGame.StopLinesAnim();
        baseGame.ShowLine(line);
    }

    private void OnClickAddLine(){
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        int line = GetCurrentLines()+1;
        // Adding past lineNum wraps back to 1.
        if(line>_payTableVal.lineNum){line = 1;}
        
        UpdateBottom1(GetCurrentBet(), line);
        baseGame.StopLinesAnim();
        baseGame.ShowLine(line);
    }

    private void OnClickReduceBet()
    {
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        _betIdx--;
        // With three bets, reducing from index 0 goes to index 2, and the current line count is
        // kept.
        if (_betIdx < 0) { _betIdx = _bets.Count - 1; }
        UpdateBottom1(_bets[_betIdx], GetCurrentLines());
    }

    private void OnClickAddBet()
    {
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        _betIdx++;
        if (_betIdx >= _bets.Count) { _betIdx = 0; }
        UpdateBottom1(_bets[_betIdx], GetCurrentLines());
    }

    private void OnClickPayTables(){
        // With no prefab assigned nothing happens; otherwise scale and local position are reset
        // after SetParent, because SetParent keeps the world transform.
        if(payTablePopPrefab){
            var popup = Instantiate(payTablePopPrefab);
            popup.transform.SetParent(popCanvas.transform);
            popup.transform.localScale = Vector3.one;
            popup.transform.localPosition = Vector3.zero;
        }
    }

    private void OnClickMaxLines()
    {
        // Picks the highest bet and every line, then spins at once through OnClickSpin, which does
        // the coin check.
        _betIdx = _bets.Count-1;
        UpdateBottom1(_bets[_betIdx], _payTableVal.lineNum);
        OnClickSpin();
    }

    private void OnClickSpin(){
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        // The chosen values are stored before the coin check, so they change even when the spin is
        // refused.
        GameUtil.Instance.selectedBet = GetCurrentBet();
        GameUtil.Instance.selectedLine = GetCurrentLines();
        // The stake is bet times lines, for example 50 × 20 = 1000; with fewer coins the click
        // does nothing more.
        if (GameDataUtil.GetCoin() < GameUtil.Instance.selectedBet * GameUtil.Instance.selectedLine) { return; }

        SetTouchEnable(false);
        // DOTween.Clear(true) kills every running tween, not only this object's, which can leave
        // bottomBar2 mid-slide, so its position is forced back to zero.
        DOTween.Clear(true);
        bottomBar2.DOKill();
        bottomBar2.anchoredPosition = Vector2.zero;

        bottomBar1.DOKill();
        // bottomBar1 drops to -250 with its buttons disabled until OnSpinOver returns it to 0 and
        // enables them again.
        bottomBar1.DOAnchorPosY(-250, 0.4f).SetDelay(0.1f).SetEase(Ease.InSine);
        SetBottom1BtnsStates(false);

        slotScrollPanel.DOKill();
        slotScrollPanel.DOAnchorPosY(100, 0.25f).SetDelay(0.1f).SetEase(Ease.OutSine);

        // OnSpinOver, subscribed to baseGame.onSpinEnd in Start, undoes these steps.
        baseGame.StartScroll();
    }

    private void InitButtons(){
        // Buttons are found by child name under bottomBar1; if a child is renamed, Find returns
        // null and GetComponent throws.
        _btnLineReduce = bottomBar1.Find("ButtonLine-").GetComponent<Button>();
        _btnLineAdd = bottomBar1.Find("ButtonLine+").GetComponent<Button>();
        _btnBetReduce = bottomBar1.Find("ButtonBet-").GetComponent<Button>();
        _btnBetAdd = bottomBar1.Find("ButtonBet+").GetComponent<Button>();
        _btnPayTable = bottomBar1.Find("ButtonPayTable").GetComponent<Button>();
        _btnMaxLines = bottomBar1.Find("ButtonMaxLines").GetComponent<Button>();
        _btnSpin = bottomBar1.Find("ButtonSpin").GetComponent<Button>();

        _btnLineReduce.onClick.AddListener(OnClickReduceLine);
        _btnLineAdd.onClick.AddListener(OnClickAddLine);
        _btnBetReduce.onClick.AddListener(OnClickReduceBet);
        _btnBetAdd.onClick.AddListener(OnClickAddBet);
        _btnPayTable.onClick.AddListener(OnClickPayTables);
        _btnMaxLines.onClick.AddListener(OnClickMaxLines);
        _btnSpin.onClick.AddListener(OnClickSpin);

        btnHome.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("Click");
            Loading.LoadLevel("HomePage");
            // FindObjectOfType needs a FileAdsController in the scene when this runs.
            FindObjectOfType<FileAdsController>().ShowAds();
        });

        btnMusic.onValueChanged.AddListener((bool flag) =>
        {
            AudioManager.Instance.PlaySoundEffect("Click", 1f);
            // Pauses all audio through AudioListener while the toggle is off.
            AudioListener.pause = !btnMusic.isOn;
        });

        btnBuyCoin.onClick.AddListener(()=>
        {
            AudioManager.Instance.PlaySoundEffect("Click");
            // Below 1000 coins, the button writes 1000 to the "coin" preference and shows GetCoin
            // again; at 1000 or more it only shows an alert.
            if(GameDataUtil.GetCoin() < 1000)
            {
                PlayerPrefs.SetInt("coin", 1000);
                PlayerPrefs.Save();
                SetTextVal(topBar.Find("TxtCoin"), GameDataUtil.GetCoin());
            }
            else
            {
                AlertPopUp.Show("Your coins is enough!","OK");
            }            
        });
    }
    
    public void SetBottom1BtnsStates(bool enable)
    {
        // Locks or unlocks every bottomBar1 button together, as used around a spin.
        _btnLineReduce.interactable = enable;
        _btnLineAdd.interactable = enable;
        _btnBetReduce.interactable = enable;
        _btnBetAdd.interactable = enable;
        _btnMaxLines.interactable = enable;
        _btnPayTable.interactable = enable;
        _btnSpin.interactable = enable;
    }

    /// <summary>
    /// Rebuilds the bet bar for the current slot level and player level; it resets to the first bet,
    /// _betIdx included, and all lines.
    /// </summary>
    public void InitBottom1()
    {
        // LevelUpPopUp calls this again after a level-up so the bets of the new level are offered.
        int level = GameUtil.Instance.slotLevel;
        _payTableVal = PayTables.Instance.GetPayTableVal(level);
        SetTextVal(bottomBar1.Find("TextLines (1)"), _payTableVal.lineNum);
        SetTextVal(bottomBar2.Find("TextLines (1)"), _payTableVal.lineNum);


        // The reads of _bets[0] below need the list to hold at least one entry.
        _bets = LevelUpData.Instance.GetAllBetsByLv(GameDataUtil.GetLv());
        _betIdx = 0;
        SetTextVal(bottomBar1.Find("TextBet (1)"), _bets[0]);
        SetTextVal(bottomBar2.Find("TextBet (1)"), _bets[0]);

        SetTextVal(bottomBar1.Find("TextTotalBet (1)"), _bets[0]* _payTableVal.lineNum);
        SetTextVal(bottomBar2.Find("TextTotalBet (1)"), _bets[0]* _payTableVal.lineNum);

        GameUtil.Instance.selectedLine = _payTableVal.lineNum;
        // selectedBet is read back from the label just written rather than taken from _bets[0].
        GameUtil.Instance.selectedBet = int.Parse(bottomBar1.Find("TextBet (1)").GetComponent<Text>().text);
        
    }
    
    private void UpdateBottom1(int bet, int line)
    {
        // Both bars are written so they stay identical; the total is line times bet, for example
        // 10 lines at 200 gives 2,000 under an en-US culture.
        SetTextVal(bottomBar1.Find("TextLines (1)"), line);
        SetTextVal(bottomBar2.Find("TextLines (1)"), line);
        SetTextVal(bottomBar1.Find("TextBet (1)"), bet);
        SetTextVal(bottomBar2.Find("TextBet (1)"), bet);
        SetTextVal(bottomBar1.Find("TextTotalBet (1)"), line * bet);
        SetTextVal(bottomBar2.Find("TextTotalBet (1)"), line * bet);

    }

    /// <summary>
    /// The labels are written with "N0" separators, so the bet is read with that culture's group
    /// separator.
    /// </summary>
    private int GetCurrentBet()
    {
        return int.Parse(bottomBar1.Find("TextBet (1)").GetComponent<Text>().text, System.Globalization.NumberStyles.AllowThousands);        
    }

    private int GetCurrentLines()
    {
        return int.Parse(bottomBar1.Find("TextLines (1)").GetComponent<Text>().text);
    }

    private void SetTextVal(Transform trans, int val){
        // Unity's null check skips labels missing from the hierarchy; "N0" shows 12500 as 12,500
        // under an en-US culture.
        if(trans){
            trans.GetComponent<Text>().text = val.ToString("N0");
        }
    }

    private void SetTextVal(Transform trans, string val){
        if(trans){
            trans.GetComponent<Text>().text = val;
        }
    }

    private void OnSpinOver(){
        // Reverses OnClickSpin: the home button comes back on, the slot panel returns to 175, and
        // bottomBar1 returns to 0 with its buttons enabled.
        SetTouchEnable(true);
        slotScrollPanel.DOKill();
        slotScrollPanel.DOAnchorPosY(175, 0.4f).SetDelay(0.1f).SetEase(Ease.OutCubic);
        
        bottomBar1.DOKill();
        bottomBar1.DOAnchorPosY(0, 0.4f).SetEase(Ease.OutCubic);
        SetBottom1BtnsStates(true);
    }

    public void SetTouchEnable(bool enable){
        // Only the home button is affected; the bottomBar1 buttons are handled by
        // SetBottom1BtnsStates.
        btnHome.interactable = enable;
    }
    
    private void CheckLevelUp()
    {
        int exp = GameDataUtil.GetXP();
        int lv = GameDataUtil.GetLv();
        int maxExp = GameDataUtil.GetMaxXPByLevel(lv);
        // The level rises by one per call, even when exp passes more than one threshold; the
        // popup's Close later rebuilds the bet bar.
        if(exp >= maxExp)
        {
            lv += 1;
            PlayerPrefs.SetInt("level", lv);
            PlayerPrefs.Save();
            var popup = Instantiate(levelUpPopPrefab);
            popup.transform.SetParent(popCanvas.transform);
            popup.transform.localScale = Vector3.one;
            popup.transform.localPosition = Vector3.zero;
        }
        UpdateLevelShow();       
    }

    private void UpdateLevelShow()
    {
        SetTextVal(topBar.Find("LvProbar/TextLv"), "" + GameDataUtil.GetLv());
        int exp = GameDataUtil.GetXP();
        int lv = GameDataUtil.GetLv();
        int maxExp = GameDataUtil.GetMaxXPByLevel(lv);
        if (exp > maxExp) { exp = maxExp; }
        // Progress is shown within the current level: with maxima of 100 at level 1 and 300 at
        // level 2, and 200 XP at level 2, the fill is (200 − 100) / (300 − 100) = 0.5; clamping
        // exp keeps it at most 1.
        int lastMax = lv <= 1 ? 0 : GameDataUtil.GetMaxXPByLevel(lv - 1);
        exp -= lastMax;
        maxExp -= lastMax;
        float per = (float)exp / (float)maxExp;
        topBar.Find("LvProbar").GetComponent<Image>().DOFillAmount(per, 0.15f);
    }

    
    public void ShowFreeSpin()
    {
        UpdateSpinCount();

        // The counter is always refreshed, but the popup appears only while free spins remain.
        if (GameUtil.Instance.freeSpin > 0)
        {
            var popup = Instantiate(freeSpinPopPrefab);
            popup.transform.SetParent(popCanvas.transform);
            popup.transform.localScale = Vector3.one;
            popup.transform.localPosition = Vector3.zero;
        }
    }

    public void RemoveFreeSpin(int maxSpins, int freeSpinsWin)
    {
        autoSpinTopBar.DOKill();
        // Moves the counter bar back to 623, against the 380 set by AutoSpin; the summary popup's
        // {0} placeholder gets maxSpins, and its second text gets freeSpinsWin.
        autoSpinTopBar.DOAnchorPosY(623, 0.3f).SetDelay(0.2f);
        var popup = Instantiate(freeSpinPopOverPrefab);
        popup.transform.SetParent(popCanvas.transform);
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;
        popup.txtInfo.text = popup.txtInfo.text.Replace("{0}", maxSpins + "");
        popup.txtFreeSpin.text = freeSpinsWin + "";
    }

    private void UpdateSpinCount()
    {
        // Writes to the first Text found under the child named "Text".
        autoSpinTopBar.Find("Text").GetComponentInChildren<Text>().text = "" + GameUtil.Instance.freeSpin;
    }

    public void AutoSpin()
    {
        // Slides the counter bar to 380 and runs baseGame's AutoSpin coroutine on this component,
        // so it stops if this object is disabled or destroyed.
        SetTouchEnable(false);
        autoSpinTopBar.DOKill();
        autoSpinTopBar.DOAnchorPosY(380, 0.5f).SetEase(Ease.OutCubic);

        StartCoroutine(baseGame.AutoSpin(0.5f));
    }
}
