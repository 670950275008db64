/*
 * Plays the closing screen of a free-spin run: the mask fades in, then the panel, text and back
 * button pop in one after another while two light graphics spin without end in opposite
 * directions. The back button closes and destroys the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using DG.Tweening;

public class FreeSpinOverPopUp : MonoBehaviour
{
    public Image mask;

    public RectTransform container;


    public Text txtFreeSpin;
    public Text txtInfo;
    public Button btnBack;

    public Transform[] lights;

    private IEnumerator Start()
    {

        AudioManager.Instance.PlaySoundEffect("FreeSpinPop");

        var maskColor = mask.color;
        var alpha = maskColor.a;
        maskColor.a = 0;
        mask.color = maskColor;

        mask.DOFade(alpha, 0.3f);

        container.localScale = Vector3.zero;
        // Text and button start at zero scale so they can grow in after the panel.
        txtFreeSpin.transform.localScale = Vector3.zero;
        btnBack.transform.localScale = Vector3.zero;

        yield return new WaitForSeconds(0.2f);


        container.DOScale(1, 0.5f)
            .SetEase(Ease.OutBack);
        
        AudioManager.Instance.PlaySoundEffect("FreeSpinPop");

        // One light turns a full circle every 3 seconds and the other turns the opposite way every
        // 8 seconds, both looping without end.
        lights[0].DOLocalRotate(new Vector3(0, 0, 360), 3, RotateMode.FastBeyond360)
            .SetLoops(-1, LoopType.Restart)
            .SetEase(Ease.Linear)
            ;

        lights[1].DOLocalRotate(new Vector3(0, 0, -360), 8, RotateMode.FastBeyond360)
            .SetLoops(-1, LoopType.Restart)
            .SetEase(Ease.Linear);

        txtFreeSpin.transform.DOScale(1, 0.5f)
            .SetEase(Ease.OutBack);

        // The button appears 0.4 seconds after the others and gets its Close listener only when
        // its grow finishes, about 1.1 seconds after Start begins, so it cannot be pressed
        // mid-animation.
        btnBack.transform.DOScale(1, 0.5f)
            .SetDelay(0.4f)
            .SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
                btnBack.onClick.AddListener(Close);
            });
    }

    public void Close()
    {
        AudioManager.Instance.PlaySoundEffect("FreeSpinOver");
        AudioManager.Instance.PlaySoundEffect("Click");
        // Disabling the Button component stops further clicks while the panel shrinks; the object
        // is destroyed once the mask fade ends 0.7 seconds later.
        btnBack.enabled = false;
        container.DOScale(0, 0.5f)
            .SetEase(Ease.InBack);
        mask.DOFade(0, 0.3f).SetDelay(0.4f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
