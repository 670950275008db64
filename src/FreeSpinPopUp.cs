/*
 * Announces awarded free spins by showing the GameUtil.Instance.freeSpin count, with the same
 * entrance as the free-spin-over popup. Pressing the start button closes the popup and then calls
 * GameUIController.Instance.AutoSpin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using DG.Tweening;

public class FreeSpinPopUp : MonoBehaviour
{
    public Image mask;

    public RectTransform container;


    public Text txtFreeSpin;

    public Button btnStart;

    public Transform[] lights;

    private IEnumerator Start()
    {

        AudioManager.Instance.PlaySoundEffect("FreeSpinPop");
        // The count is read once in Start, so later changes to freeSpin are not shown.
        txtFreeSpin.text = $"{GameUtil.Instance.freeSpin}";

        var maskColor = mask.color;
        var alpha = maskColor.a;
        maskColor.a = 0;
        mask.color = maskColor;

        mask.DOFade(alpha, 0.3f);

        container.localScale = Vector3.zero;
        txtFreeSpin.transform.localScale = Vector3.zero;
        btnStart.transform.localScale = Vector3.zero;

        yield return new WaitForSeconds(0.2f);


        container.DOScale(1, 0.5f)
            .SetEase(Ease.OutBack);
        
        AudioManager.Instance.PlaySoundEffect("FreeSpinPop");

        // One light turns a full circle every 3 seconds and the other the opposite way every 8
        // seconds, looping without end.
        lights[0].DOLocalRotate(new Vector3(0, 0, 360), 3, RotateMode.FastBeyond360)
            .SetLoops(-1, LoopType.Restart)
            .SetEase(Ease.Linear)
            ;

        lights[1].DOLocalRotate(new Vector3(0, 0, -360), 8, RotateMode.FastBeyond360)
            .SetLoops(-1, LoopType.Restart)
            .SetEase(Ease.Linear);

        txtFreeSpin.transform.DOScale(1, 0.5f)
            .SetEase(Ease.OutBack);

        // The start button gets its listener only after its scale-in completes, about 1.1 seconds
        // after Start begins.
        btnStart.transform.DOScale(1, 0.5f)
            .SetDelay(0.4f)
            .SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
                btnStart.onClick.AddListener(Close);
            });
    }

    public void Close()
    {
        AudioManager.Instance.PlaySoundEffect("RemoveFreeSpin");
        AudioManager.Instance.PlaySoundEffect("Click");
        // Disabling the Button component prevents a second Close while the exit runs.
        btnStart.enabled = false;
        container.DOScale(0, 0.5f)
            .SetEase(Ease.InBack);
        mask.DOFade(0, 0.3f).SetDelay(0.4f).OnComplete(() =>
        {
            Destroy(gameObject);
            // GameUIController.Instance.AutoSpin is called only after the 0.7 second exit
            // finishes, right after Destroy is requested.
            GameUIController.Instance.AutoSpin();
        });
    }
}
