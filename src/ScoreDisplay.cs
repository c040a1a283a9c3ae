/*
 * Forwards a score to textGO as a "SetScore" message, which is ignored if nothing there handles
 * it.
 */
using UnityEngine;

public class ScoreDisplay : MonoBehaviour
{
	public GameObject textGO;

	private void SetScore(int score)
	{
		textGO.SendMessage("SetScore", score, SendMessageOptions.DontRequireReceiver);
	}
}
