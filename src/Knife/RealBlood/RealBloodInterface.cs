/*
 * Small damage contracts: hittables take arrays of DamageData, spawners create objects, containers
 * expose a settable spawner, resettables restore a component, and observables add and remove
 * parameterless listeners.
 */
using UnityEngine;
using System;

namespace Knife.RealBlood
{
	public interface IHittable
	{
        void TakeDamage(DamageData[] damage);
	}

	public interface ISpawner
	{
		GameObject Instantiate(GameObject template, Vector3 position, Quaternion rotation);
	}

	public interface ISpawnerContainer
	{
		ISpawner Spawner { get; set; }
	}

	public interface IResettable
	{
		void ResetComponent();
	}

	public interface ISimpleObserverable
	{
		void AddListener(Action callback);
		void RemoveListener(Action callback);
	}
}
