/*
 * Relays the will-dismiss callback to m_loading's DropWillDismiss.
 */
using UnityEngine;

public class LoadingDropController : MonoBehaviour 
{
	public Loading m_loading;

	void Start () {
	
	}

	void Update () {
	
	}

	public void OnMirrorWillDisMiss () {
		m_loading.DropWillDismiss ();
	}
}
