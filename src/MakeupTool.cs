using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A makeup tool: dragged over its painter canvas, it paints sourceTex into the canvas under its tip.
/// </summary>
public class MakeupTool : CollisionTriggerTool
{
    public Texture2D sourceTex;
    public RenderTexturePainter painterCanvas;

    protected override void OnToolDrag(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnToolDrag(drag, eventData);
        // A hover handler may have turned the tool off; it paints no more then.
        if (enabled && painterCanvas && sourceTex)
        {
            painterCanvas.sourceTexture = sourceTex;
            painterCanvas.Drawing(GetTipPosition());
        }
    }
}
