/*
 * Sets up the home screen. It locks rotation to portrait orientations, shows the coin balance and
 * a level progress bar in the top bar, and wires the buy-coin button. The selected centre item
 * decides which level is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HomePageUIController : MonoBehaviour
{
    public CenterView centerView;

    public RectTransform topBar;

    public Button btnBuyCoin;

    private void Start()
    {
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.orientation = ScreenOrientation.AutoRotation;
        SetTextVal(topBar.Find("TxtCoin"), GameDataUtil.GetCoin());
        UpdateLevelShow();
        btnBuyCoin.onClick.AddListener(delegate()
        {
            AudioManager.Instance.PlaySoundEffect("Click", 1f);
            // Acts as a top-up rather than a purchase: below 1000 coins it writes exactly 1000 to
            // the "coin" preference, so 250 becomes 1000, not 1250.
            if (GameDataUtil.GetCoin() < 1000)
            {
                PlayerPrefs.SetInt("coin", 1000);
                PlayerPrefs.Save();
                SetTextVal(topBar.Find("TxtCoin"), GameDataUtil.GetCoin());
            }
            else
            {
                AlertPopUp.Show("Your coins is enough!", "OK");
            }
        });
    }

    public void OnSelectedCenterViewItem()
    {
        AudioManager.Instance.PlaySoundEffect("Click", 1f);
        string name = centerView.CenterItem.name;
        // The first four characters of the item name are dropped, so an item named "Item3" loads
        // "Lv3".
        Loading.LoadLevel("Lv" + name.Substring(4));
    }

    private void SetTextVal(Transform trans, int val)
    {
        if (trans)
        {
            // "N0" uses group separators and no decimals, so 12500 shows as "12,500" in an English
            // culture.
            trans.GetComponent<Text>().text = val.ToString("N0");
        }
    }

    private void SetTextVal(Transform trans, string val)
    {
        if (trans)
        {
            trans.GetComponent<Text>().text = val;
        }
    }

    private void UpdateLevelShow()
    {
        SetTextVal(topBar.Find("LvProbar/TextLv"), "" + GameDataUtil.GetLv());
        int exp = GameDataUtil.GetXP();
        int lv = GameDataUtil.GetLv();
        int maxExp = GameDataUtil.GetMaxXPByLevel(lv);
        if (exp > maxExp)
        {
            exp = maxExp;
        }
        // The bar shows progress within the current level. For example, with lv 3, a previous max
        // of 200, a max of 500 and 350 XP, the fill is 150/300 = 0.5.
        int lastMax = ((lv <= 1) ? 0 : GameDataUtil.GetMaxXPByLevel(lv - 1));
        exp -= lastMax;
        maxExp -= lastMax;
        float fillAmount = (float)exp / (float)maxExp;
        // Tweens the fill over 0.15 seconds instead of jumping.
        topBar.Find("LvProbar").GetComponent<Image>().DOFillAmount(fillAmount, 0.15f);
    }
}
