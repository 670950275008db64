/*
 * Every frame, shows the portrait sprite when the screen is taller than wide, and the landscape
 * sprite otherwise, square screens included.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageCarouselle : MonoBehaviour
{
    public Sprite landscape;
    public Sprite portrait;

    public Image image;

    void Update()
    {
        if (Screen.width < Screen.height)
        {
            image.sprite = portrait;
        }
        else
        {
            image.sprite = landscape;
        }
    }
}
