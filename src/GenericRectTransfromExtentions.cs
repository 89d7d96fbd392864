/*
 * Reparents a RectTransform without keeping its world position and stretches it to fill the
 * parent, with zero margins and a centred pivot.
 */
using UnityEngine;

public static class GenericRectTransfromExtentions {
  public static void FitToParent(this RectTransform transform, RectTransform parent) {
    transform.SetParent(parent, false);
    transform.anchorMin = Vector2.zero;
    transform.anchorMax = Vector2.one;
    transform.pivot = new Vector2(0.5f, 0.5f);
    transform.offsetMin = Vector2.zero;
    transform.offsetMax = Vector2.zero;
  }
}
