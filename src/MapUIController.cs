/*
 * Map screen UI holder. Init shows the character button only in Free mode, and the character
 * button handler loads the SelectCharater scene.
 */
using UnityEngine;
using System.Collections;

public class MapUIController : MonoBehaviour {
    public void Init()
    {
        if (GameState.Instance.GetMode() == GameState.Mode.Free)
        {
            m_btnCharater.gameObject.SetActive(true);
        }
        else
        {
        }
    }

    public IEnumerator ShowUI()
    {
        yield return new WaitForSeconds(0);
    }

    public void OnClickPreButton()
    {
    }

    public void OnClickCharacterBtn()
    {
        Loading.Create("SelectCharater");
    }

    public RectTransform btn_music;

    public Transform m_btnCharater;
}
