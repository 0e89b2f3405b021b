/*
 * Anchors a panel to a screen rectangle once, in Start, by dividing the rectangle's pixel corners
 * by the screen size to get normalised anchors.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
    public RectTransform canvas;
    public RectTransform panel;

    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Returns the whole screen, so on a 1080×1920 screen the anchors come out as (0,0) and (1,1)
    /// and span the whole parent.
    /// </summary>
    Rect GetSafeArea()
    {
        float x = 0;
        float y = 0;
        float width = Screen.width;
        float height = Screen.height;

        return new Rect(x, y, width, height);
    }

    // Use this for initialization
    void Start()
    {
        Rect safeArea = GetSafeArea();
        ApplySafeArea(safeArea);
    }

    void ApplySafeArea(Rect area)
    {
        // Convert safe area rectangle from absolute pixels to normalised anchor coordinates
        var anchorMin = area.position;
        var anchorMax = area.position + area.size;

        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;

        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;

        lastSafeArea = area;
    }
}
