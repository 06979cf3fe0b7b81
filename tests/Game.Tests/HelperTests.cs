/*
 * Drives four small Unity components through a shared frame host and checks what each shows over
 * time: the finger hint, the blinking eyes, the scissor tool and the map path cover. Each test
 * builds bare GameObjects, sets the components' public fields, advances time with Host, and
 * asserts on active flags, positions or sprite sizes at chosen moments.
 */
using BoomLagoon.Kit;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The little helpers - finger hints, the eye blink, the scissor artwork and the map path
/// cover.
/// </summary>
public class HelperTests : GameTest
{
    /// <summary>
    /// Creates a named child with the given components; passing false to SetParent keeps the local
    /// transform at its defaults, so later localPosition values are relative to the parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    [Fact]
    public void FingerHintsSlideBetweenTheirMarksAndHide()
    {
        // The start mark stays at the local origin and the end mark sits 100 units to its right,
        // so any x strictly between 1 and 99 means the finger is mid-slide.
        var root = new GameObject("Hints");
        Transform from = Child(root, "From").transform;
        Transform to = Child(root, "To").transform;
        to.localPosition = new Vector3(100, 0, 0);

        var finger = Child(root, "Finger", typeof(RectTransform)).AddComponent<FingerController>();
        // The finger's object starts inactive before MoveFinger is called.
        Assert.False(finger.gameObject.activeSelf);
        finger.MoveFinger(from, to);
        var rt = finger.GetComponent<RectTransform>();
        Host.RunSeconds(0.8f);
        Assert.InRange(rt.anchoredPosition.x, 1f, 99f);
        Host.RunSeconds(1f);   // the slide loops from the start mark
        Assert.InRange(rt.anchoredPosition.x, 1f, 50f);
        // The hide waits half a second, so checking at 0.6 s lands just after it.
        finger.HideFinger(0.5f);
        Host.RunSeconds(0.6f);
        Assert.False(finger.gameObject.activeSelf);
        // Reactivating the object by hand must not restart the slide: the x read here has to stay
        // unchanged after half a second more.
        float x = rt.anchoredPosition.x;
        finger.gameObject.SetActive(true);
        Host.RunSeconds(0.5f);
        Assert.Equal(x, rt.anchoredPosition.x);

        var tipGo = Child(root, "FingerTip");
        var tip = tipGo.AddComponent<FingerTipController>();
        tip.m_fingerTip = Child(tipGo, "Tip").transform;
        // The tip holder is inactive until Show is called.
        Assert.False(tipGo.activeSelf);
        tip.Show(from, to);
        Host.Frame();
        Assert.True(tip.m_fingerTip.gameObject.activeSelf);
        // On the first frame after Show, the tip sits exactly on the start mark.
        Assert.Equal(from.position, tip.m_fingerTip.position);
        Host.RunSeconds(1.45f);
        // At 1.45 s the tip is within the last tenth of the 100-unit path.
        Assert.InRange(tip.m_fingerTip.position.x, 90f, 100f);
        Host.RunSeconds(0.1f);   // hidden at the end, then shown at the start again
        Assert.True(tip.m_fingerTip.position.x < 10f);
        tip.Hide();
        Host.RunSeconds(0.1f);
        Assert.False(tipGo.activeSelf);
        tip.Show(from, to);   // shown again after a hide
        Host.Frame();
        Assert.True(tip.m_fingerTip.gameObject.activeSelf);
        // Clear deactivates both the holder and the tip itself, unlike Hide, which only the holder
        // check covers.
        tip.Clear();
        Host.RunSeconds(1f);
        Assert.False(tipGo.activeSelf);
        Assert.False(tip.m_fingerTip.gameObject.activeSelf);
    }

    [Fact]
    public void EyesBlinkEveryEightSeconds_ButNotWhileTheDesignIsCaptured()
    {
        var eyes = new GameObject("Eyes");
        // Kept inactive while the three transforms are assigned, so the component's Awake and
        // OnEnable run only once they are set.
        eyes.SetActive(false);
        var blink = eyes.AddComponent<CloseEyeController>();
        blink.m_close1 = Child(eyes, "Close1").transform;
        blink.m_close2 = Child(eyes, "Close2").transform;
        blink.m_eyelash = Child(eyes, "Eyelash").transform;
        eyes.SetActive(true);
        // The eyes count as closed while either eyelid frame is shown.
        System.Func<bool> closed = () => blink.m_close1.gameObject.activeSelf || blink.m_close2.gameObject.activeSelf;

        Assert.False(closed());
        Assert.True(Host.RunUntil(closed, 200));   // 2 s to the first blink, 1 s open
        Assert.InRange(Time.time, 2.9f, 3.1f);
        Assert.True(Host.RunUntil(() => !closed(), 30));
        // Once the eyes reopen, the eyelash is visible.
        Assert.True(blink.m_eyelash.gameObject.activeSelf);

        Host.RunSeconds(7.8f);   // the next blink, caught half way
        Assert.True(closed());
        // A capture start must open the eyes at once, mid-blink, and then suppress blinks for the
        // whole bounded wait that follows.
        Messenger.Broadcast("event_capture_start");
        Assert.False(closed());
        Assert.False(Host.RunUntil(closed, 900));

        Messenger.Broadcast("event_capture_end");
        // After the capture ends, blinking resumes within the normal wait.
        Assert.True(Host.RunUntil(closed, 200));

        Object.DestroyImmediate(eyes);   // its OnDestroy leaves the messenger
    }

    [Fact]
    public void ScissorShowsItsCuttingArtworkWhileDragged()
    {
        var go = new GameObject("Scissor");
        // Inactive while both artwork transforms are set; the frame after activation lets the
        // component start up with them.
        go.SetActive(false);
        var drag = go.AddComponent<UGUIDrag>();
        var scissor = go.AddComponent<ScissorTool>();
        scissor.m_targetTF = Child(go, "Cut").transform;
        scissor.m_normalTF = Child(go, "Normal").transform;
        go.SetActive(true);
        Host.Frame();

        // A PointerEventData with no event system is enough to begin a drag; the cut artwork shows
        // and the normal one hides at once.
        drag.OnBeginDrag(new PointerEventData(null));
        Assert.True(scissor.m_targetTF.gameObject.activeSelf);
        Assert.False(scissor.m_normalTF.gameObject.activeSelf);

        // Sending the tool back restores the normal artwork within a bounded wait and hides the
        // cut one.
        drag.BackPosition();
        Assert.True(Host.RunUntil(() => scissor.m_normalTF.gameObject.activeSelf, 60));
        Assert.False(scissor.m_targetTF.gameObject.activeSelf);
    }

    [Fact]
    public void MapPathCoverGrowsOverItsTime_ThenShrinksBack()
    {
        var go = new GameObject("Path");
        var path = go.AddComponent<MapTreePath>();
        path.m_fromSprite = Child(go, "From").AddComponent<SpriteRenderer>();
        // A 100×400 texture at Sprite.Create's default 100 pixels per unit gives a sprite 4 units
        // tall, which is the height the cover grows to.
        var tex = new Texture2D(100, 400);
        path.m_fromSprite.sprite = Sprite.Create(tex, new Rect(0, 0, 100, 400), new Vector2(0.5f, 0.5f));
        path.m_fromCoverSprite = Child(go, "Cover").AddComponent<SpriteRenderer>();
        int begun = 0, ended = 0;
        path.m_beginAction = () => begun++;
        path.m_endAction = () => ended++;

        path.Go();
        Assert.Equal(1, begun);
        // Go calls the begin action at once and starts the cover at zero height.
        Assert.Equal(0f, path.m_fromCoverSprite.size.y);
        Host.RunSeconds(1f);
        // About 2 units after 1 s means the cover grows about 2 units per second, reaching the
        // full 4 in about 2 s.
        Assert.InRange(path.m_fromCoverSprite.size.y, 1.9f, 2.1f);
        Assert.True(Host.RunUntil(() => ended == 1, 70));
        Assert.InRange(path.m_fromCoverSprite.size.y, 3.9f, 4f);

        // Back shrinks from 4 at the same rate: 4 − 2 × 1.5 = 1 after 1.5 s.
        path.Back();
        Host.RunSeconds(1.5f);
        Assert.InRange(path.m_fromCoverSprite.size.y, 0.9f, 1.1f);
        // The end action fires again when the shrink finishes, bringing the count to 2, and the
        // cover is back near zero.
        Assert.True(Host.RunUntil(() => ended == 2, 40));
        Assert.InRange(path.m_fromCoverSprite.size.y, 0f, 0.1f);
    }
}
