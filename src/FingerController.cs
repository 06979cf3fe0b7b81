/*
 * Shows a looping hint finger that slides between two UI points. MoveFinger activates it and
 * starts an endless DOTween anchored move. HideFinger deactivates it after a delay and kills that
 * tween, and Close destroys the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class FingerController : MonoBehaviour
{

	void Awake(){
		// Starts hidden, so the finger appears only after MoveFinger.
		gameObject.SetActive (false);
	}

	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public virtual void Close()
	{
		StartCoroutine(_Close());
	}

	IEnumerator _Close()
	{
		// Waiting zero seconds defers the destroy to a later frame instead of the current call.
		yield return new WaitForSeconds(0);
		Destroy(this.gameObject);
	}

	public void MoveFinger(Transform tf1, Transform tf2)
	{
		gameObject.SetActive (true);

		RectTransform rt = gameObject.GetComponent<RectTransform> ();
		if (rt) {
			rt.gameObject.SetActive (true);
			rt.anchoredPosition = tf1.localPosition;
			// SetLoops(-1) restarts the 1.6 s move from tf1 each cycle until HideFinger kills it.
			rt.DOAnchorPos (tf2.localPosition, 1.6f).SetLoops (-1);
		}
	}

	public void HideFinger(float delay = 0f)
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

		RectTransform rt = gameObject.GetComponent<RectTransform>();
		if (rt) {
			rt.DOKill (false);
			rt.gameObject.SetActive (false);
		}
	}

}
