using UnityEngine;

/// <summary>
/// The home page's horizontal list of slots. Dragging moves content; the item nearest the view's
/// centre is the selected one.
/// </summary>
public class CenterView : MonoBehaviour
{
    public RectTransform content;

    public RectTransform CenterItem
    {
        get
        {
            RectTransform nearest = null;
            foreach (RectTransform item in content)
            {
                if (nearest == null || Mathf.Abs(content.anchoredPosition.x + item.anchoredPosition.x) < Mathf.Abs(content.anchoredPosition.x + nearest.anchoredPosition.x))
                {
                    nearest = item;
                }
            }
            return nearest;
        }
    }
}
