/*
 * Fills a UI triangle whose corners are the local positions of the first three children, in the
 * Graphic color; call Draw after moving them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Area : Graphic
{
    public void Draw()
    {
        SetAllDirty();
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        if (transform.childCount == 0)
        {
            return;
        }
        Color32 color32 = color;
        foreach (Transform curvePoint in transform)
        {
            vh.AddVert(curvePoint.localPosition, color32, Vector2.zero);
        }
        vh.AddTriangle(0, 1, 2);
    }
}
