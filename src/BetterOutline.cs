using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A component for creating outlines around text. Unlike the default Unity outline component, this component supports outlines with a width greater than 1px.
/// </summary>
[AddComponentMenu("UI/ToJ Effects/Better Outline")]
[RequireComponent(typeof(Text))]
public class BetterOutline : Shadow
{
    protected BetterOutline()
    {
    }

    /// <summary>
    /// Creates an outline on a Text component. The outline is created by duplicating the text several times around the original text.
    /// </summary>
    /// <param name="vh">VertexHelper utility.</param>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        int originalCount = verts.Count;
        //Store the amount of verticies we expect to be in the list for performance reasons.  
        int neededCpacity = verts.Count*9;                          
        if (verts.Capacity < neededCpacity)
        {
            verts.Capacity = neededCpacity; 
        }

        int start = 0;
        int end = 0;

        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                if (x == 0 || y == 0)
                {
                    continue;
                }

                // Each pass shifts the copy of the text appended by the previous pass and appends
                // a fresh unshifted copy. The shadows come first, and the text ends up last so it
                // is drawn on top.
                start = end;
                end = verts.Count;
                // 0.707 is about 1/√2, so corner copies sit at the same distance as the axis
                // copies. With a distance of 2, each diagonal moves about 1.41 on both axes.
                ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, x * effectDistance.x * .707f, y * effectDistance.y * .707f);
            }
        }

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, 0);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, 0);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, -effectDistance.y);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, effectDistance.y);

        if (GetComponent<Text>().material.shader == Shader.Find("Text Effects/Fancy Text"))
        {
            // Only the outline vertices are cleared. The last originalCount vertices are the text
            // itself.
            for (int i = 0; i < verts.Count - originalCount; i++)
            {
                var vert = verts[i];
                vert.uv1 = new Vector2(0, 0);
                verts[i] = vert;
            }
        }

        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
