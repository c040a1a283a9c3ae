/*
 * Plays clips on a legacy Animation component, choosing the AnimationSet whose ev matches a
 * requested AnimationEvent. PlayEvent swaps the clip in, plays it and records when that set's wait
 * ends, which timeRestToNextAnim counts down. StopEvent stops the component and records the set as
 * lastPlayed. The Check methods compare an event with the stored sets, and disabling the component
 * clears them and the play counters when resetOnDisable is set.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {
    public Animation animation;
    public AnimationSet[] animations = new AnimationSet[] { };
    public bool resetOnDisable = true;  //Reset counter about played events
    private float _nextAnimTime;

    /// <summary>
    /// Clamped at zero: with _nextAnimTime 12.5 and Time.time 10 it returns 2.5, and from 12.5 on
    /// it returns 0.
    /// </summary>
    public float timeRestToNextAnim{
        get{
            if(Time.time < _nextAnimTime){
                return _nextAnimTime - Time.time;
            }
           return 0;
        }
    }

    public AnimationSet playing{
        get;
        private set;
    }
     public AnimationSet lastPlayed{
        get;
        private set;
     }
    public AnimationSet lastInQueue{
        get;
        private set;
     }

    /// <summary>
    /// The first matching set wins; null slots are skipped, and null is returned when nothing
    /// matches.
    /// </summary>
    public AnimationSet GetAnimSetByEvent(AnimationEvent ev){
        foreach(AnimationSet set in animations) {
            if(set != null) {
                if(set.ev == ev) {
                    return set;
                }
            }
         }

        return null;
    }

    public void Reset() {
        playing = null;
        lastPlayed = null;
        lastInQueue = null;
        // Empty slots are skipped, as the lookup skips them.
        foreach(AnimationSet set in animations) {
            if(set != null) {
                set.playedCout = 0;
            }
        }
    }

    public bool CheckForPlaying(AnimationEvent ev) {
        if(playing != null && playing.ev == ev) {
            return true;
        } else {
            return false;
        }
    }

    public bool CheckForLastPlayed(AnimationEvent ev) {
        if(lastPlayed != null && lastPlayed.ev == ev) {
            return true;
        } else {
            return false;
        }
    }

    public bool CheckForLastInQueue(AnimationEvent ev) {
        if(lastInQueue != null && lastInQueue.ev == ev) {
            return true;
        } else {
            return false;
        }
    }


    public void PlayEvent(AnimationEvent ev) {
        playing = GetAnimSetByEvent(ev);
        if(playing != null) {
            animation.clip = playing.clip;
            animation.Play();
            // Example: Time.time 10, waitTime 2 and timeScale 0.5 give 11.
            _nextAnimTime = Time.time + playing.waitTime * Time.timeScale;
        }
    }


    /// <summary>
    /// Stops whatever the component plays, not only this event's clip; an unmatched event sets
    /// lastPlayed to null and stops nothing.
    /// </summary>
    public void StopEvent(AnimationEvent ev){
        lastPlayed = GetAnimSetByEvent(ev);
        if(lastPlayed != null) {
            animation.Stop();
        }
    }
    

    private void HandleQueue(){

    }

	void Update () {
        HandleQueue();
	}

    void OnDisable() {
        if(resetOnDisable) {
            Reset();

        }
    }
}
