/*
 * Pairs an AnimationEvent with a clip, a wait time in seconds and a play counter that
 * AnimationController.Reset sets back to zero.
 */
using UnityEngine;

[System.Serializable]
public class AnimationSet : MonoBehaviour {

    public AnimationEvent ev;

    public AnimationClip clip;
    public float waitTime;

    public int playedCout{
        get;

        set;
    }

    public AnimationSet(AnimationEvent ev, AnimationClip clip, float waitTime) {
        this.ev = ev;
        this.clip = clip;
        this.waitTime = waitTime;
        this.playedCout = 0;
    }


    /// <summary>
    /// The wait defaults to the clip's length.
    /// </summary>
    public AnimationSet(AnimationEvent ev, AnimationClip clip) : this(ev, clip, clip.length) {
  
    }

    public AnimationSet() : this(AnimationEvent.Null, new AnimationClip(), 0) { }

}
