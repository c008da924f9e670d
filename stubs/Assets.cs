// Stand-ins for the store assets the scripts use: EasyJoystick (on-screen stick), TweenScale (NGUI scale tween),
// EVP.VehicleCameraController (Edy's Vehicle Physics follow camera) and RadarSystem (the minimap).
using System;
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public float xAxisGravity;
	public float yAxisGravity;
	public Vector2 speed;
}

public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float duration = 1f;
	private float factor;
	private float direction;

	public void PlayForward() => this.direction = 1f;
	public void PlayReverse() => this.direction = -1f;

	void Update()
	{
		this.factor = Math.Clamp(this.factor + this.direction * Time.deltaTime / this.duration, 0f, 1f);
		this.transform.localScale = Vector3.Lerp(this.from, this.to, this.factor);
	}
}

public class RadarSystem : MonoBehaviour
{
	public GameObject Player;
}

namespace EVP
{
	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target;
		public Transform targetFixedPosition;
		public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();

		public class SmoothFollowSettings
		{
			public float distance = 10f;
			public float height = 5f;
			public float rotationDamping;
			public bool followVelocity;
		}

		void Update()
		{
			if (this.target != null)
			{
				this.transform.position = this.target.position - this.target.forward * this.smoothFollowSettings.distance + Vector3.up * this.smoothFollowSettings.height;
			}
		}
	}
}
