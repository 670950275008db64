/*
 * Plays the level-up popup. Start fills the labels for the new level, then reveals the mask,
 * container, centre, top and back button in sequence, and hooks up the back button only after its
 * animation ends. Close reverses the reveal, destroys the popup and has GameUIController rebuild
 * the bet bar.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPopUp : MonoBehaviour
{
    public Image mask;
    public RectTransform container;
    public Transform lighting;
    public RectTransform center;
    public RectTransform top;
    public Button btnBack;

    IEnumerator Start()
    {
        AudioManager.Instance.PlaySoundEffect("LevelUp");
        // Reads the level GameUIController.CheckLevelUp has already raised; each {0} placeholder
        // in the prefab texts is replaced once.
        int lv = GameDataUtil.GetLv();
        top.Find("TextVal").GetComponentInChildren<Text>().text = "" + GameDataUtil.GetLv();
        var bets = LevelUpData.Instance.GetAllBetsByLv(lv);
        Text txt1 = center.Find("TextBet").GetComponent<Text>();
        // The highest bet the new level allows is the list's last entry.
        txt1.text = txt1.text.Replace("{0}", "" + bets[bets.Count - 1]);
        Text txt2 = center.Find("TextCoin").GetComponent<Text>();
        txt2.text = txt2.text.Replace("{0}", "" + LevelUpData.Instance.GetCountTimeRewards(lv));

        Color color = mask.color;
        color.a = 0;
        mask.color = color;
        // Everything starts at zero scale with a transparent mask so the sequence below can reveal
        // it.
        container.localScale = Vector3.zero;
        center.localScale = Vector3.zero;
        top.localScale = Vector3.zero;
        btnBack.transform.localScale = Vector3.zero;

        yield return mask.DOFade(0.6f, 0.3f).WaitForCompletion();
        yield return container.DOScale(1, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();

        center.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        // The light rays turn 360 degrees every 5 seconds without end (-1 loops).
        lighting.DORotate(new Vector3(0, 0, 360), 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

        top.DOScale(1, 0.5f).SetDelay(0.2f).SetEase(Ease.OutBack);
        yield return btnBack.transform.DOScale(1, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).WaitForCompletion();

        // Added only after the back button has fully appeared, so the popup cannot close
        // mid-reveal.
        btnBack.onClick.AddListener(()=>
        {
            AudioManager.Instance.PlaySoundEffect("Click");
            StartCoroutine(Close());
        });
    }

    IEnumerator Close()
    {
        // Disabling the Button component blocks further clicks so Close cannot start twice.
        btnBack.enabled = false;
        yield return container.DOScale(0, 0.5f).SetEase(Ease.InBack).WaitForCompletion();
        yield return mask.DOFade(1, 0.25f).WaitForCompletion();
        Destroy(gameObject);
        // Runs after Destroy is requested and refreshes the bet list for the new level.
        GameUIController.Instance.InitBottom1();
    }
}
