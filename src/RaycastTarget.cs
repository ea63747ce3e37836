/*
 * An invisible UI Graphic: it builds an empty mesh and ignores dirty marks, but its rect still
 * receives raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaycastTarget : Graphic
{
    public override void SetMaterialDirty() { return; }
    public override void SetVerticesDirty() { return; }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
