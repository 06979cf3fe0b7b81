// Stands in for DOTween's shortcut extensions (ShortcutExtensions on Transform, DOTweenModuleUI on
// RectTransform), written from their callers: each makes a tween of the target's real state.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(new ValueTweener(), target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(new ValueTweener(), target, () => new Vector3(target.localPosition.x, 0, 0),
                v => { Vector3 p = target.localPosition; p.x = v.x; target.localPosition = p; },
                new Vector3(endValue, 0, 0), duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(new ValueTweener(), target, () => new Vector3(target.localPosition.y, 0, 0),
                v => { Vector3 p = target.localPosition; p.y = v.x; target.localPosition = p; },
                new Vector3(endValue, 0, 0), duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(new ValueTweener(), target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.To(new RotateTweener(), target, () => target.localEulerAngles,
                v => target.localRotation = Quaternion.Euler(v), endValue, duration);
        }

        // The path starts at the target's position and ends at the last waypoint; gizmoColor is for the editor.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.CatmullRom,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            PathTweener t = new PathTweener { waypoints = (Vector3[])path.Clone(), resolution = resolution };
            return DOTween.To(t, target, () => target.position, v => target.position = v, path[path.Length - 1], duration);
        }

        // A sequence (eased OutQuad unless set) that ends exactly at endValue.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            JumpTweener jump = new JumpTweener { jumpPower = jumpPower, numJumps = numJumps, ease = Ease.Linear };
            DOTween.To(jump, target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
            Sequence s = DOTween.Sequence().Append(jump).SetEase(Ease.OutQuad);
            s.target = target;
            return s;
        }

        // Kills the running tweens whose target is this component; gives how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(new ValueTweener(), target, () => new Vector3(target.anchoredPosition.x, target.anchoredPosition.y, 0),
                v => target.anchoredPosition = new Vector2(v.x, v.y), new Vector3(endValue.x, endValue.y, 0), duration, snapping);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(new ValueTweener(), target, () => new Vector3(target.anchoredPosition.x, 0, 0),
                v => target.anchoredPosition = new Vector2(v.x, target.anchoredPosition.y), new Vector3(endValue, 0, 0), duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(new ValueTweener(), target, () => new Vector3(target.anchoredPosition.y, 0, 0),
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.x), new Vector3(endValue, 0, 0), duration, snapping);
        }
    }
}
