using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The map ground's horizontal scroll between its two ends (local x), and to each map's position.
/// </summary>
public class GroundScroll : MonoBehaviour
{
    public float leftX;
    public float rightX;
    // The ground's x that shows map 1, 2, 3...
    public float[] levelPositions;
    // Units a second of the idle drift.
    public float autoSpeed = 0.5f;

    bool m_autoScrolling = false;

    public void SetPostionToRight()
    {
        TransformKit.SetLocalPosX(transform, rightX);
    }

    public IEnumerator ScrollToLeft(float duration)
    {
        yield return transform.DOLocalMoveX(leftX, duration).WaitForCompletion();
    }

    // lv is the 1-based map; before any map is chosen (0) the first map shows.
    public void SetPostionToLv(int lv)
    {
        int i = Mathf.Clamp(lv - 1, 0, levelPositions.Length - 1);
        TransformKit.SetLocalPosX(transform, levelPositions[i]);
    }

    /// <summary>
    /// Drifts to the farther end and back, until StopAutoScroll.
    /// </summary>
    public IEnumerator ScrollAuto()
    {
        m_autoScrolling = true;
        while (m_autoScrolling)
        {
            float x = transform.localPosition.x;
            float to = (x - leftX > rightX - x) ? leftX : rightX;
            yield return transform.DOLocalMoveX(to, Mathf.Abs(to - x) / autoSpeed).SetEase(Ease.Linear).WaitForCompletion();
        }
    }

    public void StopAutoScroll()
    {
        m_autoScrolling = false;
        transform.DOKill();
    }
}
