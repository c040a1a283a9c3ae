/*
 * Plays particle effects picked by an FXEvents value from fxList, either at once or through a
 * timed queue. Each played set holds the queue for its waitSec. Once that time passes, HandleQueue
 * in Update stops the current set, adds to its playedCount and starts the next queued set.
 * useSetActive chooses between showing and hiding the effect's object and calling Play and Stop,
 * and Awake prepares every particle system for that mode. With resetOnDisable, disabling clears
 * the queue, the tracked sets and the counts.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/Engine/FX Controller")]
public class FXController : MonoBehaviour
{
	public bool useSetActive = true;

	public bool playChildren = true;

	public FXSet[] fxList = new FXSet[0];

	public bool resetOnDisable = true;

	/// <summary>
	/// In Play/Stop mode, decides whether a queued set's particles are stopped when its wait ends.
	/// </summary>
	public bool BreakPlaying;

	private Queue<FXSet> _queue = new Queue<FXSet>();

	/// <summary>
	/// Time.time at which the current set's wait ends; the queue does not advance before it.
	/// </summary>
	private float _nextFXTime;

	public FXSet playing { get; private set; }

	public FXSet lastPlayed { get; private set; }

	public FXSet lastInQueue { get; private set; }

	public float timeRestToNextFX
	{
		get
		{
			if (Time.time < _nextFXTime)
			{
				return _nextFXTime - Time.time;
			}
			return 0f;
		}
	}

	public bool CheckForPlaying(FXEvents ev)
	{
		if (playing != null && playing.ev == ev)
		{
			return true;
		}
		return false;
	}

	public bool CheckForLastPlayed(FXEvents ev)
	{
		if (lastPlayed != null && lastPlayed.ev == ev)
		{
			return true;
		}
		return false;
	}

	public bool CheckForLastInQueue(FXEvents ev)
	{
		if (lastInQueue != null && lastInQueue.ev == ev)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Plays at once, outside the queue, yet sets playing and the wait, so queued sets wait for it
	/// and HandleQueue later stops and counts it. An unknown event sets playing to null.
	/// </summary>
	public void PlayEvent(FXEvents ev)
	{
		playing = GetFXByEvent(ev);
		if (playing != null)
		{
			if (useSetActive)
			{
				playing.fx.gameObject.SetActive(true);
			}
			else
			{
				playing.fx.Play(playChildren);
			}
			// waitSec is multiplied by timeScale. For example, 2 seconds at timeScale 0.5 ends 1
			// second of Time.time later.
			_nextFXTime = Time.time + playing.waitSec * Time.timeScale;
		}
	}

	public void StopEvent(FXEvents ev)
	{
		// Only records lastPlayed; playing, the wait and playedCount are left as they are.
		lastPlayed = GetFXByEvent(ev);
		if (lastPlayed != null)
		{
			if (useSetActive)
			{
				lastPlayed.fx.gameObject.SetActive(false);
			}
			else
			{
				lastPlayed.fx.Stop(playChildren);
			}
		}
	}

	public void PlayEventAtPosition(FXEvents ev, Vector3 pos)
	{
		playing = GetFXByEvent(ev);
		if (playing != null)
		{
			playing.fx.gameObject.transform.position = pos;
			if (useSetActive)
			{
				playing.fx.gameObject.SetActive(true);
			}
			else
			{
				playing.fx.Play(playChildren);
			}
			_nextFXTime = Time.time + playing.waitSec * Time.timeScale;
		}
	}

	public void AddEventToQueue(FXEvents ev, bool allowRepeat = true)
	{
		// With allowRepeat false, an event equal to the last one queued is dropped. That includes
		// one already dequeued, since lastInQueue is cleared only by Reset.
		if (allowRepeat || lastInQueue == null || lastInQueue.ev != ev)
		{
			lastInQueue = GetFXByEvent(ev);
			if (lastInQueue != null)
			{
				_queue.Enqueue(lastInQueue);
			}
		}
	}

	public void AddToQueue(FXEvents ev, bool allowRepeat = true)
	{
		AddEventToQueue(ev, allowRepeat);
	}

	public void AddSetToQueue(FXSet set, bool allowRepeat = true)
	{
		if (allowRepeat || lastInQueue == null || lastInQueue.ev != set.ev)
		{
			lastInQueue = set;
			if (lastInQueue != null)
			{
				_queue.Enqueue(lastInQueue);
			}
		}
	}

	public bool CanBePlayed(FXEvents ev)
	{
		if (fxList.Length > 0)
		{
			foreach (FXSet fxSet in fxList)
			{
				if (fxSet.ev == ev)
				{
					return true;
				}
			}
		}
		return false;
	}

	public int GetPlayedCount(FXEvents ev)
	{
		int result = 0;
		FXSet fxSet = GetFXByEvent(ev);
		if (fxSet != null)
		{
			result = fxSet.playedCount;
		}
		return result;
	}

	public bool GetEverPlayed(FXEvents ev)
	{
		if (GetPlayedCount(ev) > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The first matching set wins when fxList holds several for one event.
	/// </summary>
	private FXSet GetFXByEvent(FXEvents ev)
	{
		foreach (FXSet fxSet in fxList)
		{
			if (fxSet.ev == ev)
			{
				return fxSet;
			}
		}
		return null;
	}

	private void HandleQueue()
	{
		if (Time.time >= _nextFXTime)
		{
			// Runs each frame once the wait is over, clearing playing even when the queue is
			// empty.
			StopPlaying();
			if (_queue.Count > 0)
			{
				PlayFXSet(_queue.Dequeue());
			}
		}
	}

	public void PlayFXSet(FXSet set)
	{
		playing = set;
		if (useSetActive)
		{
			playing.fx.gameObject.SetActive(true);
		}
		else
		{
			playing.fx.Play(playChildren);
		}
		_nextFXTime = Time.time + set.waitSec * Time.timeScale;
	}

	private void StopFXSet(FXSet set)
	{
		if (set != null)
		{
			lastPlayed = set;
			if (useSetActive)
			{
				playing.fx.gameObject.SetActive(false);
			}
			else if (BreakPlaying)
			{
				lastPlayed.fx.Stop(playChildren);
			}
		}
	}

	private void StopPlaying()
	{
		if (playing != null)
		{
			StopFXSet(playing);
			playing.playedCount++;
			playing = null;
		}
	}

	private void Reset()
	{
		lastInQueue = null;
		playing = null;
		lastPlayed = null;
		_queue.Clear();
		foreach (FXSet fxSet in fxList)
		{
			fxSet.playedCount = 0;
		}
	}

	/// <summary>
	/// Applies the flag to every nested child particle system, depth first.
	/// </summary>
	private void SetPlayOnAwake(ParticleSystem fx, bool val)
	{
		fx.playOnAwake = val;
		if (fx.transform.childCount <= 0)
		{
			return;
		}
		for (int i = 0; i < fx.transform.childCount; i++)
		{
			ParticleSystem childFx = fx.transform.GetChild(i).GetComponent<ParticleSystem>();
			if (childFx != null)
			{
				SetPlayOnAwake(childFx, val);
			}
		}
	}

	private void Update()
	{
		HandleQueue();
	}

	private void OnDisable()
	{
		if (resetOnDisable)
		{
			Reset();
		}
	}

	private void Awake()
	{
		// In SetActive mode, playOnAwake is on and the object is hidden, so activating it starts
		// the effect; otherwise it stays active and is driven by Play and Stop.
		if (useSetActive)
		{
			foreach (FXSet fxSet in fxList)
			{
				SetPlayOnAwake(fxSet.fx, true);
				fxSet.fx.gameObject.SetActive(false);
			}
		}
		else
		{
			foreach (FXSet fxSet in fxList)
			{
				SetPlayOnAwake(fxSet.fx, false);
				fxSet.fx.gameObject.SetActive(true);
			}
		}
	}
}
