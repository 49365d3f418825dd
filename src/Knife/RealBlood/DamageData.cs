using UnityEngine;

namespace Knife.RealBlood
{
	/// <summary>
	/// As a value type, it is copied when passed, and a default instance has zero amount.
	/// </summary>
	public struct DamageData
	{
		public float amount; // damage amount
		public Vector3 point; // hit point
		public Vector3 normal; // hit normal
		public Vector3 direction; // damage direction
	}
}
