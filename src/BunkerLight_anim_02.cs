/*
 * Spins the object about its local X axis, one full turn per second in the positive direction.
 */
using UnityEngine;

public class BunkerLight_anim_02 : MonoBehaviour
{
	void Start ()
	{
	}
	void Update ()
	{
		transform.Rotate(360*1*Time.deltaTime, 0, 0);
	}
}
