/*
 * Provides the base for pooled projectiles: Place sets startAction so that Update calls the
 * subclass's Execute each frame, and Reset moves the bullet back to its parent and deactivates it
 * for reuse.
 */
using UnityEngine;

public abstract class Bullet : Unit {
	public bool executed { get; protected set; }

	/// <summary>
	/// Does not call Unit.Awake; it only fetches the audio and FX controllers.
	/// </summary>
	protected override void Awake(){
		audCont = gameObject.GetComponent<AudioController>();
		fxCont = gameObject.GetComponent<FXController>();
	}

	protected override void Place(){
		startAction = true;
	}

	protected virtual void Reset(){
		doDamage = false;
		startAction = false;
		executed = false;
		// Requires a parent transform, which the bullet returns to.
		transform.position = transform.parent.position;
		gameObject.SetActive(false);
	}

	protected virtual void Update(){
		if (startAction) {
			Execute();
		}
	}

	protected abstract void Execute();
}
