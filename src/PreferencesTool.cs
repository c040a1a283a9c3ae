/*
 * Writes the given value unchanged under the "VolumeSound" PlayerPrefs key.
 */
using UnityEngine;

public class PreferencesTool : MonoBehaviour
{
	public void SetGameSound(float val)
	{
		PlayerPrefs.SetFloat("VolumeSound", val);
	}
}
