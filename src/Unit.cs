/*
 * Base for placed units such as BaseMonster. Place records base health and attack and queues the
 * place sound and effect. Update keeps checking whether those have finished, to set startAction,
 * and whether a queued destroy has finished, to remove the object. Damage arrives by SendMessage
 * as a Damage or a float, in absolute, percent-of-base or percent-of-current form. Health at or
 * below zero calls SelfDestroy once. Head and Body are named children, or the unit itself when
 * absent.
 */
using Assets.Source.Scripts.HelpTools;
using UnityEngine;

public class Unit : MonoBehaviour
{
    public float health = 1;
    /// <summary>
    /// Copy of health taken in Place; SetDamagePercent computes from it.
    /// </summary>
    public float _baseHealth;
    public float rotateSpeed = 1;
    public UnitTags[] targetTags;
    public bool playStartVisualization = true;
    public float attackPower = 1;
    public float _baseAttackPower;
    /// <summary>
    /// Root forward from the previous LookAt, compared by subclasses to detect turning.
    /// </summary>
    protected Vector3 _prevForvard = Vector3.forward;
    //Start
    protected bool startAction;
    //Die
    protected bool doSelfDestroy;
    //Attack
    protected bool doDamage;
    protected GameObject _head;
    protected GameObject _body;
    protected bool _rotating;

    protected AudioController audCont;
    protected FXController fxCont;


    /// <summary>
    /// True once CheckToStartAction has passed.
    /// </summary>
    public bool isActive {
        get { return startAction;  }
    }


    protected virtual void DieBackMessage ( Message msg ) {

    }

    protected virtual void Place () {
		_baseHealth = health;
		_baseAttackPower = attackPower;

        GetMyBody();

        if( playStartVisualization )
        {
            if( audCont != null ) {
                audCont.AddToQueue( AudioEvent.OnPlace, true );
            }
            if( fxCont != null ) {
                fxCont.AddToQueue( FXEvents.OnPlace, true );
            }
        }
    }
		
	/// <summary>
	/// Action starts at once without the start visualization; else once the place sound is absent,
	/// done or unplayable, and the same for the effect.
	/// </summary>
	protected virtual bool CheckToStartAction()
	{
        if(playStartVisualization == false || audCont == null || !audCont.CanBePlayed( AudioEvent.OnPlace ) || audCont.GetEverPlayed( AudioEvent.OnPlace ) )
        {
            if( playStartVisualization == false || fxCont == null || !fxCont.CanBePlayed(FXEvents.OnPlace) || fxCont.GetEverPlayed(FXEvents.OnPlace))
            {
                startAction = true; 
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Waits while a playable destroy sound or effect is still playing, then unregisters from
	/// CreepsStore and destroys the object; the check repeats every Update.
	/// </summary>
	protected virtual void CheckToSelfDestroy () {
        if ( doSelfDestroy ) {
            if ( audCont == null || !audCont.CanBePlayed( AudioEvent.OnDestroy ) || !audCont.CheckForPlaying( AudioEvent.OnDestroy ) ) {
                if( fxCont == null || !fxCont.CanBePlayed(FXEvents.OnDestroy) || !fxCont.CheckForPlaying(FXEvents.OnDestroy))
                {
                    CreepsStore.DelCreep( gameObject );
                    Destroy( gameObject );
                }
            }
		}
	}

    protected virtual void LookAt ( Vector3 target )
    {
    }

    protected virtual void GetMyBody () {
        _head = GetBodyPart(transform, "Head");
        _body = GetBodyPart(transform, "Body");
    }

    /// <summary>
    /// Returns the named child's object, or the parent's own object when there is no such child;
    /// callers compare against gameObject to tell the fallback apart.
    /// </summary>
    protected GameObject GetBodyPart(Transform parent, string name)
    {
        if ( parent.FindChild(name) ) {
            return parent.FindChild(name).gameObject;
        }
        else {
            return parent.gameObject;
        }
    }


    /// <summary>
    /// Data of any other type changes nothing, but the health check still runs. The doSelfDestroy
    /// guard keeps further hits on a dying unit from calling SelfDestroy again.
    /// </summary>
    protected virtual void SetDamage ( Message msg ) {
        if ( msg.data is Damage ) {
            var _damage = (Damage)msg.data;
            health -= _damage.value;
        }
        else if ( msg.data is float ) {
            health -= (float)msg.data;
        }

        if ( health <= 0 ) {
			if ( doSelfDestroy == false )SelfDestroy( msg.sender );
		}
    }

    /// <summary>
    /// Removes a percent of the health recorded in Place, rounded up; e.g. base 50 at 15 removes
    /// ceil(7.5) = 8.
    /// </summary>
    protected virtual void SetDamagePercent ( Message msg ) {
        if ( msg.data is Damage ) {
            var _damage = (Damage)msg.data;
            health -= Mathf.Ceil(_baseHealth * 0.01f * _damage.value);
        }
        else if ( msg.data is float ) {
            health -= Mathf.Ceil(_baseHealth * 0.01f * (float)msg.data);
        }

        if ( health <= 0 ) {
			if ( doSelfDestroy == false )SelfDestroy( msg.sender );
		}
    }

	/// <summary>
	/// Removes a percent of the current health, rounded up, so repeated doses shrink. E.g. health
	/// 10 at 15 removes ceil(1.5) = 2, leaving 8. Any positive percent on positive health takes at
	/// least 1 point.
	/// </summary>
	protected void Poison ( Message msg ) {
		if ( msg.data is Damage ) {
			var _damage = (Damage)msg.data;
			health -= Mathf.Ceil(health * 0.01f * _damage.value);
		}
		else if ( msg.data is float ) {
			health -= Mathf.Ceil(health * 0.01f * (float)msg.data);
		}

		if ( health <= 0 ) {
			if ( doSelfDestroy == false )SelfDestroy( msg.sender );
		}
	}
	
	/// <summary>
	/// Only queues the destroy sound and effect and sets doSelfDestroy; CheckToSelfDestroy does the
	/// removal on a later Update.
	/// </summary>
	protected virtual void SelfDestroy ( GameObject killer ) {
	    if ( audCont != null ) {
	        audCont.AddToQueue( AudioEvent.OnDestroy, true );
	    }

	    if ( fxCont != null ) {
	        fxCont.AddToQueue( FXEvents.OnDestroy, true );
	    }

        doSelfDestroy = true;
	}

    /// <summary>
    /// Two-call cycle: the first valid call queues the attack sound when it can play and sets
    /// doDamage. A later call deals damage once nothing is playing or the attack sound is playing,
    /// then resets the flag. Needs an AudioController.
    /// </summary>
    protected virtual void Attack ( GameObject target ) {

        if ( ValidateTarget( target ) ) {
            if ( doDamage == false )
            {
                if ( audCont.CanBePlayed( AudioEvent.OnAttack ) )
                    audCont.AddToQueue( AudioEvent.OnAttack, true );
                doDamage = true;
            }
            else {
                if ( audCont.playing == null || audCont.playing.ev == AudioEvent.OnAttack ) {
                    doDamage = false;
                    DoDamage( target );
                }
            }
        }
    }

    protected virtual void DoDamage ( GameObject target ) {
        if ( ValidateTarget( target ) ) {
            target.gameObject.SendMessage( "SetDamage", new Message( gameObject, attackPower ), SendMessageOptions.DontRequireReceiver );
        }
    }

    /// <summary>
    /// A target must be non-null, active and carry a Unit with positive health.
    /// </summary>
    protected virtual bool ValidateTarget ( GameObject target ) {
        if ( target != null && target.activeSelf && target.GetComponent<Unit>().health > 0 ) {
            return true;
        }
        else {
            return false;
        }
    }

    protected virtual void Awake () {
        audCont = gameObject.GetComponent<AudioController>();
        fxCont = gameObject.GetComponent<FXController>();
        GetMyBody();
    }

    /// <summary>
    /// Both checks run every frame, including after startAction is already true.
    /// </summary>
    protected virtual void Update () {
        CheckToStartAction();
        CheckToSelfDestroy();
    }

    /// <summary>
    /// Puts the rigidbody to sleep when no camera renders the object; needs a Rigidbody.
    /// </summary>
    private void OnBecameInvisible () {
        rigidbody.Sleep();
    }
}
