using System;
using UnityEngine;

/// <summary>
/// Taps on the sprites' 2D colliders (the map camera holds it): raises OnTouchDown with the object
/// tapped.
/// </summary>
public class SpriteLayerInputManager : MonoBehaviour
{
    public class TouchEvent
    {
        public GameObject pointerOnObject;
    }

    public static SpriteLayerInputManager Instance;

    public event Action<TouchEvent> OnTouchDown;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // A block layer over the screen stops the taps.
        if (!Input.GetMouseButtonDown(0) || OnTouchDown == null || FindObjectOfType<BlockLayer>())
        {
            return;
        }

        Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Collider2D hit = Physics2D.OverlapPoint(worldPos);
        if (hit)
        {
            TouchEvent evt = new TouchEvent();
            evt.pointerOnObject = hit.gameObject;
            OnTouchDown(evt);
        }
    }
}
