/*
 * Writes a given string into the Text component on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIDebug : MonoBehaviour
{
	public void Log(string str)
	{
		gameObject.GetComponent<Text>().text = str;
	}
}
