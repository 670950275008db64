/*
 * Shows a modal message box with one or two buttons, fades in a backing mask and pops the panel
 * in, reports the pressed button through callBack, then animates itself away. Show builds one from
 * the "AlertPopUp" resource and Init fills in text and layout before Unity runs Start on a later
 * frame. Start plays the entrance and wires the buttons, and Close plays the exit and destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System;
using DG.Tweening;


public class AlertPopUp : MonoBehaviour
{
    
    public Image mask;

    public RectTransform container;

    [Space]
    public Text txtInfo;

    public Button btnNo;
    public Button btnYes;

    /// <summary>
    /// Receives 0 when the No button is pressed and 1 for Yes; Show never assigns it.
    /// </summary>
    public Action<int> callBack;

    private IEnumerator Start()
    {
        // The mask's authored alpha is kept as the fade target, so the mask goes from clear back
        // to its inspector opacity over 0.3 seconds.
        var maskColor = mask.color;
        var alpha = maskColor.a;
        maskColor.a = 0;
        mask.color = maskColor;
        mask.DOFade(alpha, 0.3f);

        container.localScale = Vector3.zero;


        yield return new WaitForSeconds(0.2f);
        container.DOScale(1, 0.5f)
            .SetEase(Ease.OutBack);

        // Listeners are attached only after the 0.2 second wait, so clicks before the panel starts
        // growing do nothing.
        btnNo.onClick.AddListener(() =>
        {
            callBack?.Invoke(0);
            Close();
        });
        btnYes.onClick.AddListener(() =>
        {
            callBack?.Invoke(1);
            Close();
        });
    }

    public void Init(int style, string msg, string btn0Title = null, string btn1Title = null)
    {
        txtInfo.text = msg;
        // Style 0 is the single-button layout: No is hidden and Yes is moved to x = 0 so it sits
        // centred.
        if (style == 0)
        {
            btnNo.gameObject.SetActive(false);
            var temp = btnYes.transform.localPosition;
            temp.x = 0;
            btnYes.transform.localPosition = temp;
        }

        // A null or empty title keeps the label text the prefab already has.
        if (!string.IsNullOrEmpty(btn0Title))
        {
            btnNo.GetComponentInChildren<Text>().text = btn0Title;
        }

        if (!string.IsNullOrEmpty(btn1Title))
        {
            btnYes.GetComponentInChildren<Text>().text = btn1Title;
        }
    }

    private void Close()
    {
        AudioManager.Instance.PlaySoundEffect("Click");
        // Both buttons are locked so a second click during the 0.5 second shrink cannot invoke
        // callBack again.
        btnNo.interactable = false;
        btnYes.interactable = false;

        container.DOScale(0, 0.5f)
            .SetEase(Ease.InBack);
        // The mask starts fading at 0.4 seconds and finishes at 0.7, and the popup is destroyed
        // when that fade completes.
        mask.DOFade(0, 0.3f).SetDelay(0.4f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    public static void Show(string msg, string btn1Title = "OK")
    {
        var pop = Instantiate(Resources.Load<AlertPopUp>("AlertPopUp"));
        pop.Init(0, msg, null, btn1Title);


        // Requires a root object named "Canvas"; the popup is then reset to unit scale and centred
        // inside it.
        pop.transform.SetParent(GameObject.Find("/Canvas").transform);
        pop.transform.localScale = Vector3.one;
        pop.transform.localPosition = Vector3.zero;
    }
}
