using UnityEngine;

/// <summary>
/// The bench of tools at the bottom of the hair, makeup and dress-up screens.
/// </summary>
public class ToolBench : MonoBehaviour
{
    /// <summary>
    /// Shows the tick on a finished tool or item.
    /// </summary>
    public void ShowToolFinishTick(Transform tf)
    {
        Transform tick = TransformKit.findChild(tf, "FinishTick");
        if (tick)
        {
            tick.gameObject.SetActive(true);
        }
    }
}
