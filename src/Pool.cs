/*
 * Keeps reusable clones of a sample object parented under this object. Awake makes count clones.
 * GetFromPool hands out queued clones, refills the queue from inactive clones when it runs dry,
 * and makes one more clone when none are free.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
	public GameObject sample;

	public int count;

	private List<GameObject> pull = new List<GameObject>();

	private Queue<GameObject> queue = new Queue<GameObject>();

	private void Awake()
	{
		// The sample is hidden first, so clones start inactive and count as free until the caller
		// activates them.
		if (sample.activeSelf)
		{
			sample.SetActive(false);
		}
		for (int i = 0; i < count; i++)
		{
			CloneSample(sample);
		}
	}

	public GameObject GetFromPool()
	{
		if (queue.Count == 0)
		{
			foreach (GameObject item in pull)
			{
				if (!item.activeSelf)
				{
					queue.Enqueue(item);
				}
			}
			if (queue.Count == 0)
			{
				CloneSample(sample);
			}
		}
		return queue.Dequeue();
	}

	private GameObject CloneSample(GameObject sample)
	{
		GameObject clone = (GameObject)Object.Instantiate(sample);
		clone.transform.parent = transform;
		pull.Add(clone);
		queue.Enqueue(clone);
		return clone;
	}
}
