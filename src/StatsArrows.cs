/*
 * Jumps the statistics scroll area between two fixed vertical positions. The down arrow sets its
 * anchored y to 645, the up arrow sets it back to 0, and x is left unchanged.
 */
using UnityEngine;

public class StatsArrows : MonoBehaviour
{
    public GameObject scroll_area;

    public void DownArrow()
    {
        RectTransform rectTransform = scroll_area.GetComponent<RectTransform>();
        Vector2 pos = rectTransform.anchoredPosition;
        pos.y = 645;
        rectTransform.anchoredPosition = pos;
    }

    public void UpArrow()
    {
        RectTransform rectTransform = scroll_area.GetComponent<RectTransform>();
        Vector2 pos = rectTransform.anchoredPosition;
        pos.y = 0;
        rectTransform.anchoredPosition = pos;
    }
}
