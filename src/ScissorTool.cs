/*
 * Shows the target object while a UGUIDrag tool is dragged and restores the normal one when its
 * return tween ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScissorTool : MonoBehaviour {
	public Transform m_targetTF;
	public Transform m_normalTF;
	
	private UGUIDrag m_drag;
	
	void Awake(){
		m_drag = GetComponent<UGUIDrag>();
		
		// Removing before adding leaves at most one subscription per handler.
		m_drag.OnBeginDragAction -= OnToolBegin;
		m_drag.OnBeginDragAction += OnToolBegin;
		
		m_drag.OnTweenOverAction -= OnToolTweenOver;
		m_drag.OnTweenOverAction += OnToolTweenOver;
	}
	
	void OnToolBegin(UGUIDrag drag, PointerEventData eventData){
		m_targetTF.gameObject.SetActive(true);
		m_normalTF.gameObject.SetActive(false);
	}
	
	void OnToolTweenOver(UGUIDrag drager){
		m_targetTF.gameObject.SetActive(false);
		m_normalTF.gameObject.SetActive(true);
	}
}
