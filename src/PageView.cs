/*
 * Keeps one page index and activates only the child at that index. Start shows index 0 without
 * firing onPageChange, while NextPage and PrevPage step by one and fire it only when a step
 * happens.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shows one of its child pages at a time, the first at start.
/// </summary>
public class PageView : MonoBehaviour
{
    public UnityEvent onPageChange = new UnityEvent();

    private int m_PageIndex;

    void Start()
    {
        ShowPage(0);
    }

    public void NextPage()
    {
        if (HasNextPage())
        {
            ShowPage(m_PageIndex + 1);
            onPageChange.Invoke();
        }
    }

    public void PrevPage()
    {
        if (HasPrevPage())
        {
            ShowPage(m_PageIndex - 1);
            onPageChange.Invoke();
        }
    }

    public bool HasNextPage()
    {
        // Reads childCount live. With two pages, index 0 gives true and 1 gives false; with no
        // children the bound is -1, so this gives false.
        return m_PageIndex < transform.childCount - 1;
    }

    public bool HasPrevPage()
    {
        return m_PageIndex > 0;
    }

    private void ShowPage(int index)
    {
        m_PageIndex = index;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == index);
        }
    }
}
