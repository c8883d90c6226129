/*
 * Moves the player to m_position behind a fade: control is locked, the extra room is force-exited
 * if one is set, the player is placed, and control returns after 2.5 s in all.
 */
using UnityEngine;
using System.Collections;

public class Ellipse : MonoBehaviour {
	public Transform m_position;

	public ExtraRoom m_extraRoom;

	public void LaunchEllipse() {
		StartCoroutine("Launch");
	}

	IEnumerator Launch() {
		ChapterManager.s_instance.ActiveControl(false);
		yield return new WaitForSeconds(0.5f);
		UIManager.s_instance.PlayFade();

		yield return new WaitForSeconds(1);

		if (m_extraRoom != null)
			m_extraRoom.ForceExit();

		ChapterManager.s_instance.ChangePlayerPosition(m_position.position);

		yield return new WaitForSeconds(0.5f);
		UIManager.s_instance.ReverseFade();

		yield return new WaitForSeconds(0.5f);
		ChapterManager.s_instance.ActiveControl(true);
	}
}
