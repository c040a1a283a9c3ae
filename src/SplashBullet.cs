/*
 * A bullet that damages tagged objects entering its trigger volume. SetSplashRadius turns the
 * collider into a trigger sized to the radius. Execute queues the attack sound and effect on its
 * first call, then on later calls runs Reset once both have finished or cannot play.
 */
using UnityEngine;

public class SplashBullet : Bullet
{
    protected virtual void OnTriggerEnter(Collider target)
	{
        // Only box colliders count as hits, and DoDamage runs once for each entry in targetTags
        // that equals the object's tag.
        if( target is BoxCollider )
        {
			foreach	(UnitTags tag in targetTags)
            {
				if (tag.ToString() == target.gameObject.tag)
                {
                    DoDamage(target.gameObject);
                }
            }
        }
	}

    public void SetSplashRadius(float radius)
    {
        collider.isTrigger = true;
        // Half a unit is added to the radius: radius 2 gives a sphere of radius 2.5 or a box 5
        // units on each side.
        if( collider is SphereCollider )
            gameObject.GetComponent<SphereCollider>().radius = radius + 0.5f;
        else if( collider is BoxCollider )
            gameObject.GetComponent<BoxCollider>().size = new Vector3((radius + 0.5f) * 2, (radius + 0.5f) * 2, (radius + 0.5f) * 2);
    }

	protected override void Execute()
	{
        // Reset runs on a later call only when each controller is missing, cannot play OnAttack,
        // or is no longer playing it.
        if (!executed)
        {
            if (audCont != null && audCont.CanBePlayed(AudioEvent.OnAttack))
                audCont.AddToQueue(AudioEvent.OnAttack, true);
            if (fxCont != null && fxCont.CanBePlayed(FXEvents.OnAttack))
                fxCont.AddToQueue(FXEvents.OnAttack, true);

            // Set after queueing so that later calls go straight to the completion check.
            executed = true;
        }
        else if (audCont == null || !(audCont.CanBePlayed(AudioEvent.OnAttack) && audCont.CheckForPlaying(AudioEvent.OnAttack)))
            if (fxCont == null || !(fxCont.CanBePlayed(FXEvents.OnAttack) && fxCont.CheckForPlaying(FXEvents.OnAttack)))
                Reset();
               
	}
}
