/*
 * Creep behaviour built on Unit. Once placed, it registers with CreepsStore and keeps its body
 * hidden until the start check passes. Each Update then walks a path of waypoints from FindWay,
 * turning toward and moving to one point at a time. Slowdown, GoBack and damage messages change
 * its speed, path index and health. A kill by another object pays a random prize to the Player
 * object and notifies every tower. Instead of being destroyed, it waits for its destroy sound and
 * effect, leaves CreepsStore, returns to its parent's position and deactivates.
 */
using System.Collections.Generic;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts.MoveTools;
using UnityEngine;

public class BaseMonster : Unit {
// class values
    public Transform[] bulletPlaces;
    /// <summary>
    /// Bounds of the prize drawn with Random.Range(prizeMin, prizeMax) when another object kills
    /// this creep.
    /// </summary>
    public float prizeMin;
    public float prizeMax = 1;
    public Currency prizeCurrency;
    public float moveSpeed = 1;

	protected bool _slowpoke;									//Set "true" after slowdown to prepare to switchng off
	/// <summary>
	/// Speed saved before a slowdown so it can be restored exactly rather than recomputed from the
	/// reduced value.
	/// </summary>
	protected float _normalSpeed;
	/// <summary>
	/// Time.time at which the current slowdown ends; CheckSlowdownOff compares against it every
	/// Update once startAction is set.
	/// </summary>
	protected float _slowpokeEndTime;
	protected UnityEngine.Vector3 target;						//Position where Tower is
	/// <summary>
	/// Waypoints from FindWay.GetWay; _pathCounter indexes the one currently targeted.
	/// </summary>
	protected List<Vector3> _path = new List<Vector3>();
    protected readonly FindWay _findWay = new FindWay();
    protected int _pathCounter;
    /// <summary>
    /// Set only when another object made the kill; CheckToSelfDestroy waits for the destroy sound
    /// and effect only in that case.
    /// </summary>
    protected bool _playDestroyFX;
    /// <summary>
    /// True while MoveTo is still short of its target; GoThroughPath moves on to the next waypoint
    /// when it turns false.
    /// </summary>
    protected bool _moving;
    /// <summary>
    /// Enables path walking in Update; Place sets it and SelfDestroy clears it.
    /// </summary>
    protected bool _go;

	private GameObject player;
    private Position2 prevCell;
	

	/// <summary>
	/// Linear scan for the bullet place nearest outPlace, keeping the earlier one on ties; with no
	/// places assigned the creep's own transform is returned.
	/// </summary>
	public Transform GetBulletPlace (Vector3 outPlace) {
	        Transform result;
	        if ( bulletPlaces != null && bulletPlaces.Length > 0 ) {
	            float minDist = Vector3.Distance(outPlace, bulletPlaces[0].position);
	            result = bulletPlaces[0];
	            for ( int i = 1; i < bulletPlaces.Length; i++ ) {
	                float dist = Vector3.Distance(outPlace, bulletPlaces[i].position);
	                if ( dist < minDist ) {
	                    minDist = dist;
	                    result = bulletPlaces[i];
	                }
	            }
	        }
	        else {
	            result = transform;
	        }
		return result;
	}


	/// <summary>
	/// Registers in CreepsStore before base Place and keeps the body hidden until
	/// CheckToStartAction shows it after the place visualization.
	/// </summary>
	protected override void Place() {
        CreepsStore.AddCreep( gameObject );
        HideBody();
	    
		base.Place();
	    _go = true;
	}



	protected override bool CheckToStartAction () {
		if ( base.CheckToStartAction() ) {
            // Skipped once dying, so a creep killed during its place visualization stays hidden.
            if ( doSelfDestroy == false ) ShowBody();
			return true;
		}
		return false;
	}


	/// <summary>
	/// Turns head, body and root toward target by at most a fixed angle per frame, keeping each
	/// part's current forward y component. Head and body are skipped when GetBodyPart fell back to
	/// the root, which the last step turns anyway. The head's step is five times larger.
	/// </summary>
	protected override void LookAt ( Vector3 target ) {
        // Turning follows moveSpeed, so slowdowns also slow turning; e.g. moveSpeed 1 gives
        // rotateSpeed 3, so at 60 fps the root turns up to 0.05 rad a frame and the head 0.25.
        rotateSpeed = moveSpeed * 3;
	//	HEAD
		if (_head.transform != transform) {
			Vector3 dir = (target - _head.transform.position);
			float rotation = rotateSpeed * Time.deltaTime *5;
			Vector3 newForv = Vector3.RotateTowards(_head.transform.forward, dir, rotation, 0.0f);

			_head.transform.rotation = Quaternion.LookRotation(new Vector3(newForv.x, _head.transform.forward.y, newForv.z));
		}


        //	BODY
        if ( _body.transform != transform ) {
            Vector3 dir = ( target - _body.transform.position );
            float rotate = rotateSpeed * Time.deltaTime;
            Vector3 newForv = Vector3.RotateTowards( _body.transform.forward, dir, rotate, 0.0f );

            _body.transform.rotation = Quaternion.LookRotation( new Vector3( newForv.x, _body.transform.forward.y, newForv.z ) );
        }


	//	TRANSFORM
		Vector3 dir2 = (target - transform.position);
		float rotate2 = rotateSpeed * Time.deltaTime;
		Vector3 newForv2 = Vector3.RotateTowards(transform.forward, dir2, rotate2, 0.0f);

		transform.rotation = Quaternion.LookRotation(new Vector3(newForv2.x, transform.forward.y, newForv2.z));

        
        // _rotating is true whenever the root's forward changed this frame; MoveTo reads it to
        // choose the step length.
        if( _prevForvard == transform.forward ) {
            _rotating = false;
        } else {
            _rotating = true;
        }

        _prevForvard = transform.forward;
	}


    /// <summary>
    /// Moves along the root's own forward rather than straight at target, so the track curves while
    /// LookAt turns. The arrival radius scales with timeScale and moveSpeed; e.g. the default 0.1
    /// at timeScale 1 and moveSpeed 2 means stopping within 0.2.
    /// </summary>
    protected virtual void MoveTo (UnityEngine.Vector3 target, float distance=0.1f) {
		if (Vector3.Distance(target, transform.position) > (distance * Time.timeScale * moveSpeed)) {
			LookAt(target);

            // While still turning, the step is cut to 1/2.5, i.e. 40% of full speed.
            if ( _rotating ) {
                transform.Translate( Vector3.forward * moveSpeed * Time.deltaTime / 2.5f );
            }
            else {
                transform.Translate( Vector3.forward * moveSpeed * Time.deltaTime );
            }

            if ( _moving == false ) _moving = true;
		}
        else {
            // _moving turning false is the arrival signal GoThroughPath waits for.
            if ( _moving == true ) _moving = false;
		}
    }

    private void TrackCell( Vector3 pos ) {
        Position2 thisCell = PositionTools.WorldToPosition( pos );
        if( thisCell.X < Const.GroundArray.GetLength( 0 ) && thisCell.X >= 0
            && thisCell.Y < Const.GroundArray.GetLength( 1 ) && thisCell.Y >= 0 ) {
            if( prevCell != null ) {
                Debug.LogError("++++++++++++++++++++++++++++++==");
                if( prevCell.X < Const.GroundArray.GetLength(0) && prevCell.X >= 0
                    && prevCell.Y < Const.GroundArray.GetLength(1) && prevCell.Y >= 0 && !ReferenceEquals(prevCell, thisCell)) {
                    Const.GroundArray[ prevCell.X, prevCell.Y ] = false;
                    Const.GroundArray[ thisCell.X, thisCell.Y ] = true;
                    prevCell = thisCell;
                }
            }
            else {
                prevCell = thisCell;
            }
        }
    }


    /// <summary>
    /// Ignored while a slowdown is active, so a second hit neither stacks nor extends it. exposure
    /// is a percentage: 30 on moveSpeed 2 gives 2 - 0.3 * 2 = 1.4 for exposure.time seconds.
    /// </summary>
    protected void Slowdown(Message msg) {
		TempExposure exposure = (TempExposure)msg.data;

		if (_slowpoke == false) {
			_slowpokeEndTime = Time.time + exposure.time;
			_normalSpeed = moveSpeed;
			moveSpeed -= ( exposure.exposure * 0.01f ) * moveSpeed;
			_slowpoke = true;
		}
	}

	/// <summary>
	/// Restores the saved speed once the end time has passed.
	/// </summary>
	protected void CheckSlowdownOff () {
		if ( _slowpoke && Time.time >= _slowpokeEndTime ) {
			moveSpeed = _normalSpeed;
			_slowpoke = false;
		}
	}


    /// <summary>
    /// Replaces the whole path and restarts from its first waypoint.
    /// </summary>
    protected void SetPath( Position2 from ) {
        _path = _findWay.GetWay( from );
        _pathCounter = 0;
	}


    /// <summary>
    /// Targets the current waypoint each frame and advances after arriving. After the last waypoint
    /// the path is cleared, so the creep stands still until SetPath is called again; an empty path
    /// does nothing.
    /// </summary>
    protected void GoThroughPath()
    {
        if ( _path.Count > 0 ) {
            MoveTo( _path[ _pathCounter ] );
            if ( _moving == false ) {
                _pathCounter++;
                if ( _pathCounter == _path.Count ) {
                    _pathCounter = 0;
                    _path.Clear();
                }
            }
        }
    }

	/// <summary>
	/// Teleports the creep back by distance waypoints, clamped to the first one; e.g. at counter 5,
	/// distance 2 puts it on waypoint 3 and distance 7 on waypoint 0. Needs a non-empty path, since
	/// it indexes it directly.
	/// </summary>
	protected void GoBack ( Message msg ) {
		int distance = (int)msg.data;
        if ( distance >= _pathCounter ) {
            transform.position = _path[ 0 ];
            _pathCounter = 0;
        }
        else {
            transform.position = _path[ _pathCounter-distance ];
            _pathCounter -= distance;
        }
	}

	/// <summary>
	/// The prize, tower notifications and the destroy-FX wait happen only when the Player object
	/// was found and the killer is another object. DoDamage passes the creep itself, so striking a
	/// target pays nothing.
	/// </summary>
	protected override void SelfDestroy ( GameObject killer ) {
        if ( player != null && killer != gameObject ) {
			// The prize goes to SetBalance, which adds it to the balance of prizeCurrency.
			player.SendMessage( "SetBalance", new Message( gameObject, new Sum( UnityEngine.Random.Range( prizeMin, prizeMax ), prizeCurrency ) ), SendMessageOptions.DontRequireReceiver );
			
			// Every tower in TowersStore receives DieBackMessage with this creep as sender.
			foreach (GameObject tower in TowersStore.Towers) {
				tower.SendMessage( "DieBackMessage", new Message (gameObject, true), SendMessageOptions.DontRequireReceiver );
			}

            _playDestroyFX = true;
		}

        HideBody();

        if( audCont != null ) {
            audCont.AddToQueue( AudioEvent.OnDestroy, true );
        }
        if( fxCont != null ) {
            fxCont.AddToQueue( FXEvents.OnDestroy, true );
        }

        // doSelfDestroy lets CheckToSelfDestroy finish the removal on later frames, and clearing
        // _go stops path walking at once.
        doSelfDestroy = true;
        _go = false;
	}

    /// <summary>
    /// Replaces Unit's removal. After a kill by another object it waits until the destroy sound and
    /// the destroy effect are each absent, unplayable or already played. It then unregisters and
    /// deactivates the creep instead of destroying it.
    /// </summary>
    protected override void CheckToSelfDestroy()
    {
        if( doSelfDestroy )
        {
            if( !_playDestroyFX
                || audCont == null || !audCont.CanBePlayed( AudioEvent.OnDestroy ) || audCont.GetEverPlayed( AudioEvent.OnDestroy ) )
            {
                if( !_playDestroyFX
                    || fxCont == null || !fxCont.CanBePlayed( FXEvents.OnDestroy ) || fxCont.GetEverPlayed( FXEvents.OnDestroy ) )
                {
                    CreepsStore.DelCreep( gameObject );
                    // Both flags are reset, so if the object is enabled again it goes through the
                    // start check anew.
                    startAction = false;
                    doSelfDestroy = false;
                    // Returns to the parent's position, so the creep needs a parent transform.
                    transform.position = transform.parent.position;
                    gameObject.SetActive( false );
                }
            }
        }
    }

    /// <summary>
    /// The Player object is looked up by name once; if it is absent, kills pay no prize.
    /// </summary>
    protected override void Awake ()
    {
        base.Awake();
        player = GameObject.Find( "Player" );
        fxCont = gameObject.GetComponent<FXController>();
    }

    /// <summary>
    /// Path walking and slowdown expiry wait until the start check has set startAction.
    /// </summary>
    protected override void Update() {
        base.Update();

        if (startAction) {
            if (_go) GoThroughPath();
            CheckSlowdownOff();
        }
    }

    /// <summary>
    /// Touching an object whose tag equals the name of any targetTags entry triggers DoDamage.
    /// </summary>
    protected virtual void OnTriggerEnter ( Collider target ) {
		for (int i=0; i<targetTags.Length; i++) {
			if (target.gameObject.tag == targetTags[i].ToString()) {
				DoDamage( target.gameObject );
			}
		}
	}
	
	/// <summary>
	/// A creep strikes once: it sends attackPower as damage and then destroys itself with itself as
	/// killer.
	/// </summary>
	protected override void DoDamage ( GameObject target ) {
		if ( ValidateTarget( target ) ) {
			target.gameObject.SendMessage( "SetDamage", new Message( gameObject, attackPower ), SendMessageOptions.DontRequireReceiver );
			SelfDestroy( gameObject );
		}
	}

    /// <summary>
    /// Parts that fell back to the root object are skipped, so hiding never deactivates the creep
    /// itself.
    /// </summary>
    protected void HideBody() {
        if( _body != gameObject ) {
            _body.SetActive( false );
        }
        if( _head != gameObject ) {
            _head.SetActive( false );
        }
    }
    protected void ShowBody() {
        if( _body != gameObject ) {
            _body.SetActive( true );
        }
        if( _head != gameObject ) {
            _head.SetActive( true );
        }
    }
}
