/*
 * A one-shot bullet whose DoDamage override sends a GoBack message carrying teleportDistanse to
 * each target that passes ValidateTarget.
 */
using UnityEngine;

public class PortalBullet : OneShotBullet
{
	public int teleportDistanse = 1;

    protected override void DoDamage(GameObject target)
	{
		if(ValidateTarget(target))
			target.SendMessage("GoBack", new Message(gameObject, teleportDistanse), SendMessageOptions.DontRequireReceiver);
    }
}
