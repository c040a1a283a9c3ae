/*
 * Plays clips on the attached AudioSource, reading the events, clips and waitSecs arrays together
 * by index. AddToQueue enqueues a Track. Each frame, Update copies the saved volume into the
 * source and, once the current track's wait has passed, records that track as lastPlayed, counts
 * it and dequeues the next. PlayAtOnce plays a clip directly without touching the queue or its
 * timing. The query methods report counts and stored tracks, and disabling the component clears
 * them when resetOnDisable is set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AudioController : MonoBehaviour {
    Track _lastPlayed;
    Track _playing;
    Track _lastInQueue;
    public Queue<Track> playQueue = new Queue<Track>();
    /// <summary>
    /// clips and waitSecs need an entry for every index of events; AddToQueue and GetTrackByEvent
    /// read waitSecs, and PlayAtOnce reads clips.
    /// </summary>
    public AudioEvent[] events = new AudioEvent[] { };
    public AudioClip[] clips = new AudioClip[] { };
    public float[] waitSecs = new float[] { };
    public PlayerPrefKeys volumeKey = PlayerPrefKeys.VolumeSound;
    public bool resetOnDisable = true; //Reset counter about played events
    /// <summary>
    /// Sized once in Awake to events.Length, parallel to events.
    /// </summary>
    int[] _playCounts;
    float _nextTrackTime;

    public Track lastPlayed{
        get{
            return _lastPlayed; 

        }
    }

    public Track playing {
        get {

            return _playing;
        }
    }

    /// <summary>
    /// Seconds until the next dequeue, clamped at zero.
    /// </summary>
    public float timeRestToNextTrack{
        get{
            if(Time.time < nextTrackTime){
                return nextTrackTime - Time.time;
            }
            return 0;
        }
    }

    public Track lastInQueue{
        get{ return _lastInQueue; }
    }

    public int[] playCounts {
        get {
            return _playCounts;
        }
    }

    public float nextTrackTime {
        get { return _nextTrackTime; }
    }

    int priorityDelta = 5;

    void Awake() {
        _playCounts = new int[events.Length];
        // The int overload of Random.Range excludes its upper bound, so a priority of 128 becomes
        // a value from 123 to 132.
        audio.priority +=
            UnityEngine.Random.Range(-priorityDelta, priorityDelta);
    }
 
    void Update() {
        
        // The key is the enum member's name; with no saved value, the current volume is kept.
        audio.volume = PlayerPrefs.GetFloat(volumeKey.ToString(), audio.volume);

        PlayQueueHandling();
    }

    void OnDisable() {
        if(resetOnDisable) {
            Reset();
        }
    }

    public void AddToQueue(AudioEvent audioEvent, bool allowRepeat = true){
        // With allowRepeat false, an event equal to the last queued one is dropped. An event
        // missing from events enqueues nothing but replaces lastInQueue with an empty Null track.
        if(allowRepeat || lastInQueue == null  || lastInQueue.ev != audioEvent){
            for(int i = 0; i < events.Length; i++) {
                if(events[i] == audioEvent) {
                   _lastInQueue = new Track(events[i], clips[i], waitSecs[i]);
                   playQueue.Enqueue(lastInQueue);
                   
                    return;
                }
            }
            _lastInQueue = new Track();
        }
    }

    /// <summary>
    /// Every matching index is played in turn, so with duplicates the last one sounds. The track is
    /// not counted, and the queue may replace the clip on its next due frame.
    /// </summary>
    public void PlayAtOnce(AudioEvent audioEvent) {
        for(int i = 0; i < events.Length; i++) {
            if(events[i] == audioEvent) {
                _lastPlayed = new Track(events[i], clips[i]);
                audio.clip = clips[i];
                audio.Play();
            }
        }
    }

    void PlayQueueHandling(){
        if(Time.time >= _nextTrackTime) {
            // Once the wait has passed, the finished track becomes lastPlayed and is counted,
            // unless it is the empty Null placeholder, which leaves lastPlayed as it was.
            if(!(_playing == null || _playing.ev == AudioEvent.Null)) {
                _lastPlayed = _playing;
                EnlargePlayCount(lastPlayed.ev);
            }


            if(playQueue != null && playQueue.Count > 0) {
                _playing = playQueue.Dequeue();
                audio.clip = playing.clip;
                audio.Play();
                // Example: Time.time 10, waitSec 3 and timeScale 1 set the next dequeue to 13.
                _nextTrackTime = Time.time + playing.waitSec * Time.timeScale;
            } else {
                // _nextTrackTime is not moved here, so this branch runs every frame until
                // something is queued.
                _playing = new Track(AudioEvent.Null, new AudioClip());              
            }
        }
    }

    /// <summary>
    /// Counts every index holding ev, while GetPlayedCount reads only the first.
    /// </summary>
    void EnlargePlayCount(AudioEvent ev) {
        for(int i = 0; i < events.Length; i++) {
            if(events[i] == ev) {
                _playCounts[i]++;
            }
        }
    }

    public int GetPlayedCount(AudioEvent ev){
        for(int i = 0; i < events.Length; i++) {
            if(events[i] == ev) {
                return _playCounts[i];
            }
        }
        return 0;
    }

    public bool GetEverPlayed(AudioEvent ev) {
        int count = GetPlayedCount(ev);
        if(count > 0) {
            return true;
        } else {
            return false;
        }
    }

    public bool CanBePlayed(AudioEvent ev) {
        if(events.Length > 0) {
            for(int i = 0; i < events.Length; i++) {
                if(events[i] == ev) {
                    return true;
                }
            }
        }
        return false;
    }

    public bool CheckForPlaying(AudioEvent ev) {
        // Events absent from events always give false.
        if(CanBePlayed(ev)) {
            if(playing != null && playing.ev == ev) {
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }

    public bool CheckForLastPlayed(AudioEvent ev) {
        if(CanBePlayed(ev)) {
            if(lastPlayed != null && lastPlayed.ev == ev) {
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }

    public bool CheckForLastInQueue(AudioEvent ev) {
        if(CanBePlayed(ev)) {
            if(lastInQueue != null && lastInQueue.ev == ev) {
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }

    /// <summary>
    /// _nextTrackTime is kept, so a pending wait still delays the next dequeue.
    /// </summary>
    public void Reset() {
        _playing = null;
        _lastPlayed = null;
        _lastInQueue = null;
        playQueue.Clear();
        for(int i = 0; i < _playCounts.Length; i++) {
            _playCounts[i] = 0;
        }
    }

    /// <summary>
    /// Returns a new Track on each call, or null when ev is not listed.
    /// </summary>
    public Track GetTrackByEvent(AudioEvent ev) {
        for(int i = 0; i < events.Length; i++) {
            if(ev == events[i]) {
                return new Track(events[i], clips[i], waitSecs[i]);
            }
        }
        return null;
    }


}

/// <summary>
/// An event, its clip and the seconds the queue waits after starting it; the parameterless form is
/// the empty Null track.
/// </summary>
public class Track {
    public AudioEvent ev;
    public AudioClip clip;
    public float waitSec;
    public Track(AudioEvent ev, AudioClip clip, float waitSec) {
        this.ev = ev;
        this.clip = clip;
        this.waitSec = waitSec;
    }
    public Track(AudioEvent ev, AudioClip clip) : this(ev, clip, 0) {}
    public Track() : this(AudioEvent.Null, new AudioClip()) { }
}
