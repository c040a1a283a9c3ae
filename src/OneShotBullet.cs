/*
 * Implements a bullet that hits one target. Place asks the target's BaseMonster for an attach
 * point based on the firing tower's position and moves the bullet to the target. On the first
 * Execute, the bullet queues its effects and deals damage at once. Later frames wait for the
 * effects to end, then Reset returns the bullet to the pool, and followTarget keeps it on the
 * attach point meanwhile.
 */
using UnityEngine;
using Assets.Source.Scripts.MoveTools;

public class OneShotBullet : Bullet {
    public Vector3 outPosition; // out position before create bullet
    public GameObject target; // certain target
	public bool followTarget = false;

	protected Transform followPlace;

	protected override void Place () {
		// The target must carry a BaseMonster component.
		followPlace = target.GetComponent<BaseMonster>().GetBulletPlace(outPosition);
		transform.position = target.transform.position;
		base.Place ();
	}
	
    protected override void Update()
	{
		base.Update();
	}

    protected override void Execute()
	{
		if (followTarget) {
			Follow(followPlace);
		}
		if (!executed)
		{
			if (audCont != null && audCont.CanBePlayed(AudioEvent.OnAttack))
			{
				audCont.AddToQueue(AudioEvent.OnAttack);
			}
			if (fxCont != null && fxCont.CanBePlayed(FXEvents.OnAttack))
			{
				fxCont.AddToQueue(FXEvents.OnAttack);
			}
			DoDamage(target);
			executed = true;
		}
		else if (audCont == null || !audCont.CanBePlayed(AudioEvent.OnAttack) || !audCont.CheckForPlaying(AudioEvent.OnAttack))
		{
			if (fxCont == null || !fxCont.CanBePlayed(FXEvents.OnAttack) || !fxCont.CheckForPlaying(FXEvents.OnAttack))
			{
				Reset();
			}
		}
	}

	protected override void Reset(){
		base.Reset();
		// Clears the target so a pooled bullet does not hold on to an old object.
		target = null;
	}

	 void Follow(Transform target){
		transform.position = target.position;
	}
}
