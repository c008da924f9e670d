// Stand-in for Unity's physics (UnityEngine): colliders as axis-aligned boxes around their objects, rays against them,
// a character controller that moves without physics, a rigidbody that only keeps isKinematic.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public Vector3 size = Vector3.one;
	}

	public class BoxCollider : Collider
	{
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// Grounded here means y at or below zero; Unity reports contact from the last Move.
		/// </summary>
		public bool isGrounded => this.transform.position.y <= 0f;

		public void Move(Vector3 motion)
		{
			if (this.enabled)
			{
				this.transform.position += motion;
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform => this.collider.transform;
	}

	public static class Physics
	{
		// The nearest enabled collider of an active object within maxDistance along the ray; one that holds the start is passed over.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			direction = direction * (1f / direction.magnitude);
			float best = maxDistance;
			foreach (Collider c in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList())
			{
				Vector3 low = c.transform.position - c.size * 0.5f, high = low + c.size;
				float near = 0f, far = best;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					inside &= origin[i] >= low[i] && origin[i] <= high[i];
					if (Math.Abs(direction[i]) < 1e-6f)
					{
						far = origin[i] < low[i] || origin[i] > high[i] ? -1f : far;
						continue;
					}
					float t1 = (low[i] - origin[i]) / direction[i], t2 = (high[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far)
				{
					best = near;
					hitInfo = new RaycastHit { collider = c, point = origin + direction * near };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
