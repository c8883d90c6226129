/*
 * Forwards screen and character-choice events to the static Analytics.gua tracker as screen hits,
 * and skips sending when that tracker is null.
 */
using UnityEngine;

public class AnalyticsEvents : MonoBehaviour
{
	public static void OnScreenHit(string screen)
	{
		if (Analytics.gua != null)
		{
			Debug.Log("Hit screen : " + screen);
			Analytics.gua.sendAppScreenHit(screen);
		}
	}

	public static void OnChoosePlayer(string perso)
	{
		if (Analytics.gua != null)
		{
			Analytics.gua.sendAppScreenHit(perso);
		}
		else
		{
			Debug.Log("gua doesnt exist");
		}
	}
}
