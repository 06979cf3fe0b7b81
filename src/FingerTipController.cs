/*
 * Plays a hint in which a finger sprite appears at one transform, waits, glides to another and
 * disappears, held as a DOTween sequence in m_fingerTipSeq. Show builds and plays the sequence,
 * Clear stops it at once, and Hide stops it after a delay. OnDestroy kills the sequence so it does
 * not outlive the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;



public class FingerTipController : MonoBehaviour
{
	public Transform m_fingerTip;
	public Transform m_pos;

	private Sequence m_fingerTipSeq;
	// Use this for initialization
	void Awake ()
	{
		gameObject.SetActive (false);
	}

	void Start()
	{

	}
	void Update ()
	{
		
	}

	void OnDestroy()
	{
		if (m_fingerTipSeq != null) {
			m_fingerTipSeq.Kill ();
		}
	}

	public void Show(Transform tf1, Transform tf2, int loop = -1)
	{
		// Without an assigned m_fingerTip, Show does nothing and the object stays hidden.
		if (null == m_fingerTip ) {
			return;
		}

		gameObject.SetActive (true);
		// The sequence is built once; later Show calls replay it with the first positions,
		// ignoring new tf1 and tf2, until it finishes or is cleared or hidden.
		if (m_fingerTipSeq == null) {

			m_fingerTipSeq = DOTween.Sequence ();
			m_fingerTipSeq.AppendCallback (delegate{
				m_fingerTip.gameObject.SetActive(true);
				m_fingerTip.position = tf1.position;
			});

			// One pass lasts 1.5 s: a 0.5 s pause after the jump to tf1, then a 1 s move to tf2.
			m_fingerTipSeq.AppendInterval(0.5f);
			m_fingerTipSeq.Append (m_fingerTip.DOMove (tf2.position, 1f));

			m_fingerTipSeq.AppendCallback (delegate {
				m_fingerTip.gameObject.SetActive(false);
			});
		}
		// A loop of -1 repeats forever, so OnComplete never fires; with a finite count the field
		// is cleared when done, and the next Show rebuilds with fresh positions.
		m_fingerTipSeq.Play ().SetLoops (loop).OnComplete (delegate {
			m_fingerTipSeq = null;
		});
	}

	public void Clear()
	{
		if (m_fingerTipSeq != null) {
			m_fingerTipSeq.Kill ();
			m_fingerTipSeq = null;
		}
		gameObject.SetActive (false);
		m_fingerTip.gameObject.SetActive (false);
	}

	public void Hide(float delay = 0f)
	{
		if (!gameObject.activeSelf) {
			return;
		}
		StartCoroutine(HideFingerAnim( delay));


	}

	IEnumerator HideFingerAnim(float delay)
	{
		yield return new WaitForSeconds(delay);
		gameObject.SetActive (false);
		// The sequence is killed and dropped here too, so a later Show starts a new one.
		if (m_fingerTipSeq != null) {
			m_fingerTipSeq.Kill ();
			m_fingerTipSeq = null;
		}
		m_fingerTip.DOKill (false);
		m_fingerTip.gameObject.SetActive (false);
	}

	public virtual void Close()
	{
		StartCoroutine(_Close());
	}

	IEnumerator _Close()
	{
		yield return new WaitForSeconds(0);
		Destroy(this.gameObject);
	}



}
