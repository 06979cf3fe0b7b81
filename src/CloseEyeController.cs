/*
 * Makes a character blink by switching three eye transforms on a repeating timer, and holds the
 * eyes open while a capture is running. Start subscribes to the capture start and end events and
 * schedules StartAnim 2 s later and then every 8 s. Each run starts the CloseEyeAnim coroutine:
 * eyes open for 1 s, the first closed frame for 0.05 s, the second for 0.25 s, then open again. A
 * capture start cancels the schedule, stops any running blink and resets to open eyes. A capture
 * end schedules blinking again, and OnDestroy unsubscribes.
 */
using UnityEngine;
using BoomLagoon.Kit;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// 现在是直接添加在patch的一个空obj中方便重用
/// </summary>
public class CloseEyeController : MonoBehaviour {

    public Transform m_close1;
    public Transform m_close2;
    public Transform m_eyelash;
    public Transform m_eyeshadow;

    /// <summary>
    /// Hides both closed frames so the eyes start open. Every field access is null-checked, so any
    /// of these transforms may be left unassigned.
    /// </summary>
    void Awake()
    {
        if(m_close1)
            m_close1.gameObject.SetActive(false);

        if (m_close2)
            m_close2.gameObject.SetActive(false);
    }

    void Start()
    {
        Messenger.AddListener("event_capture_start", CaptureStart);
        Messenger.AddListener("event_capture_end", CaptureEnd);
        // The method is named as a string, so it must match StartAnim exactly. With these values
        // the first blink starts at 2 s and later ones at 10 s, 18 s and so on.
        InvokeRepeating("StartAnim", 2.0f, 8.0f);
    }

    void StartAnim()
    {
        // Starting the coroutine by its string name lets PauseCloseEyeAnim stop it with
        // StopCoroutine using the same name.
        StartCoroutine("CloseEyeAnim");
    }

    void CaptureStart()
    {
        PauseCloseEyeAnim();
    }

    void CaptureEnd()
    {
        RestartCloseEyeAnim();
    }

    IEnumerator CloseEyeAnim()
    {
        if (m_close1)
            m_close1.gameObject.SetActive(false);
        if (m_close2)  
            m_close2.gameObject.SetActive(false);
        if (m_eyelash)
            m_eyelash.gameObject.SetActive(true);

        // One run takes 1.3 s in total (1 + 0.05 + 0.25), which fits inside the 8 s repeat period.
        yield return new WaitForSeconds(1.0f);

        if (m_close1)
            m_close1.gameObject.SetActive(true);
        if (m_close2)
            m_close2.gameObject.SetActive(false);
        if (m_eyelash)
            m_eyelash.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.05f);

        if (m_close1)
            m_close1.gameObject.SetActive(false);
        if (m_close2)
            m_close2.gameObject.SetActive(true);
        if (m_eyelash)
            m_eyelash.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.25f);

        if (m_close1)
            m_close1.gameObject.SetActive(false);
        if (m_close2)
            m_close2.gameObject.SetActive(false);
        if (m_eyelash)
            m_eyelash.gameObject.SetActive(true);
    }

    void OpenEye()
    {
        if (m_close1)
            m_close1.gameObject.SetActive(false);
        if (m_close2)
            m_close2.gameObject.SetActive(false);
        if (m_eyelash)
            m_eyelash.gameObject.SetActive(true);
    }

    void PauseCloseEyeAnim()
    {
        CancelInvoke("StartAnim");
        // Stopping the coroutine mid-run could leave a closed frame showing, so OpenEye forces the
        // open state right after.
        StopCoroutine("CloseEyeAnim");
        OpenEye();
    }

    void RestartCloseEyeAnim()
    {
        InvokeRepeating("StartAnim", 2.0f, 8.0f);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("event_capture_start", CaptureStart);
        Messenger.RemoveListener("event_capture_end", CaptureEnd);
    }
}
