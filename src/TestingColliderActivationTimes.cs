/*
 * Times three ways of switching off many box colliders. On start it spawns NumberOfColliders child
 * objects. On the 100th, 200th and 300th Update it deactivates the parent, disables each collider,
 * or deactivates each child object. Each run logs the milliseconds taken and then reactivates
 * everything.
 */
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using UnityEngine;

public class TestingColliderActivationTimes : MonoBehaviour
{
	private int count = 0;

	public int NumberOfColliders = 100000;

	private List<Collider> colliders = new List<Collider>();

	private void Start()
	{
		Spawn();
	}

	private void Update()
	{
		count++;
		if (count == 100)
		{
			DeactivateParent();
			// Reactivating straight away turns this object back on, so Update keeps running and
			// counting toward the next test.
			Reactivate();
		}
		if (count == 200)
		{
			Disable();
			Reactivate();
		}
		if (count == 300)
		{
			Deactivate();
			Reactivate();
		}
	}

	private void Spawn()
	{
		for (int i = 0; i < NumberOfColliders; i++)
		{
			GameObject gameObject = new GameObject();
			colliders.Add(gameObject.AddComponent<BoxCollider>());
			gameObject.transform.parent = base.transform;
		}
	}

	private void Reactivate()
	{
		foreach (Collider collider in colliders)
		{
			collider.enabled = true;
			// Both the component and its object are re-enabled, so each test starts from the same
			// state whichever one the previous test switched off.
			collider.gameObject.SetActive(true);
		}
		base.gameObject.SetActive(true);
	}

	private void DeactivateParent()
	{
		// Time.realtimeSinceStartup is wall-clock time unaffected by time scale, so the difference
		// covers only the calls between the two reads.
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		base.gameObject.SetActive(false);
		float elapsed = Time.realtimeSinceStartup - realtimeSinceStartup;
		AdvLogger.LogInfo($"Deactivate Parent Took {elapsed * 1000f}ms");
	}

	private void Disable()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		foreach (Collider collider in colliders)
		{
			collider.enabled = false;
		}
		float elapsed = Time.realtimeSinceStartup - realtimeSinceStartup;
		AdvLogger.LogInfo($"Disable Each Collider Took {elapsed * 1000f}ms");
	}

	private void Deactivate()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		foreach (Collider collider in colliders)
		{
			collider.gameObject.SetActive(false);
		}
		float elapsed = Time.realtimeSinceStartup - realtimeSinceStartup;
		AdvLogger.LogInfo($"Deactivate Each GameObject Took {elapsed * 1000f}ms");
	}
}
