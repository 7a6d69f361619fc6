using UnityEngine;
using echo.common.structures;

/// <summary>
/// Converts a world position to local coordinates in a RectTransform. It projects through the main
/// camera to screen space, then maps that point back through UIManager's UI camera.
/// </summary>
public static class UIUtils
{
    public static Vector2 TransPointWorldToUI(RectTransform parent, Vector3 worldPos)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);

        Vector2 UIPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, screenPos, UIManager.Instance.UICamera, out UIPos);

        return UIPos;
    }
}
