/*
 * Shows the pay table pages through a PageView. Start fades the mask in to its prefab alpha and
 * scales the container in, then wires the page and back buttons. Each page change updates which
 * arrows can be used, and Close unhooks everything, animates out and destroys the popup.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PayTablePopUp : MonoBehaviour {
    public Image mask;
    public RectTransform container;
    public PageView pageView;
    public Button btnBackGame;
    public Button btnPrevPage;
    public Button btnNextPage;

    private IEnumerator Start(){

        // The prefab's mask alpha becomes the fade target, so changing it in the prefab changes
        // how dark the screen ends up.
        Color maskColor = mask.color;
        float alpha = maskColor.a;
        maskColor.a = 0;
        mask.color = maskColor;
        mask.DOFade(alpha, 0.3f);
        
        container.localScale = Vector3.zero;
        // Listeners are added only after this 0.2-second wait.
        yield return new WaitForSeconds(0.2f);

        container.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        pageView.onPageChange.AddListener(OnPageViewChange);
        btnPrevPage.onClick.AddListener(pageView.PrevPage);
        btnNextPage.onClick.AddListener(pageView.NextPage);
        btnBackGame.onClick.AddListener(Close);
        
        // The previous-page arrow starts disabled; after each page change both arrows follow
        // HasPrevPage and HasNextPage.
        btnPrevPage.interactable = false;
    }

    private void OnPageViewChange()
    {
        AudioManager.Instance.PlaySoundEffect("Click");
        btnPrevPage.interactable = pageView.HasPrevPage();
        btnNextPage.interactable = pageView.HasNextPage();
    }

    private void Close(){
        AudioManager.Instance.PlaySoundEffect("Click");
        // With the back listener removed, a second click during the close animation does nothing.
        pageView.onPageChange.RemoveListener(OnPageViewChange);
        btnPrevPage.onClick.RemoveListener(pageView.PrevPage);
        btnNextPage.onClick.RemoveListener(pageView.NextPage);
        btnBackGame.onClick.RemoveListener(Close);

        container.DOScale(0, 0.5f).SetEase(Ease.InBack);
        // The mask fade starts at 0.4 s, near the end of the 0.5-second shrink, and the object is
        // destroyed when the fade finishes.
        mask.DOFade(0, 0.3f).SetDelay(0.4f).OnComplete(() => {
            Destroy(this.gameObject);
        });
    }
}
