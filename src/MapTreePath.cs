/*
 * Reveals or hides a path by animating the height of a cover sprite between 0 and the full height
 * of a source sprite over m_animTime seconds. Go starts from empty and grows the cover; Back
 * starts from full and shrinks it. Each start refreshes the size and speed from the source sprite.
 * Update moves the height at a constant speed, clamps it and calls the begin and end callbacks
 * around the run.
 */
using UnityEngine;

public class MapTreePath : MonoBehaviour {

    public SpriteRenderer m_fromSprite;
    public SpriteRenderer m_fromCoverSprite;

    public float m_animTime = 2;

    private bool m_running = false;
    private float m_begin_time;

    private float m_allHeight;

    private Vector2 m_size;

    private float m_speed;

    private bool m_isGo = true;

    public System.Action m_beginAction;
    public System.Action m_endAction;

	// Use this for initialization
	void Awake () {
	}

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_running) return;

        // The animation stops on elapsed time, not on reaching the end height, so the end callback
        // fires even if frames stall; the cover is set to its end height first.
        if (Time.time - m_begin_time > m_animTime)
        {
            m_size.y = m_isGo ? m_allHeight : 0;
            UpdateHeight();
            StopAnim();
            return;
        }

        if (m_isGo)
        {
            m_size.y += m_speed * Time.deltaTime;
            // Clamped because a long frame can overshoot the full height before the time limit
            // ends the run.
            if (m_size.y > m_allHeight)
            {
                m_size.y = m_allHeight;
            }
        }
        else
        {
            m_size.y -= m_speed * Time.deltaTime;
            if (m_size.y < 0)
            {
                m_size.y = 0;
            }
        }

        UpdateHeight();
    }

    void UpdateHeight()
    {
        m_fromCoverSprite.size = m_size;
    }

    void StartAnim()
    {
        m_running = true;
        m_begin_time = Time.time;

        if (m_beginAction != null)
        {
            m_beginAction();
        }
    }

    void StopAnim()
    {
        m_running = false;

        if (m_endAction != null)
        {
            m_endAction();
        }
    }

    public void Go()
    {
        m_isGo = true;

        // The cover is reset to empty before the run starts, so a Go issued mid-animation restarts
        // from zero.
        SetEmpty();

        StartAnim();
    }

    public void Back()
    {
        // SetFull runs before the direction flag changes; Update only reads the flag, so the order
        // makes no difference within this frame.
        SetFull();

        m_isGo = false;

        StartAnim();
    }

    public void SetFull()
    {
        InitSpriteDef();
        m_size.y = m_allHeight;
        m_fromCoverSprite.size = m_size;
    }

    public void SetEmpty()
    {
        InitSpriteDef();
        m_size.y = 0;
        m_fromCoverSprite.size = m_size;
    }

    void InitSpriteDef()
    {
        m_allHeight = m_fromSprite.bounds.size.y;
        // The width is copied from the source sprite and kept, and only the y component is
        // animated afterwards.
        m_size = m_fromSprite.bounds.size;

        // Constant speed that covers the full height in m_animTime; a height of 4 with the default
        // time of 2 gives 2 units per second.
        m_speed = m_allHeight / m_animTime;
    }
}
