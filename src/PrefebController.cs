/*
 * Slides the object along its negative local right axis and destroys it 25 seconds after Start.
 */
using UnityEngine;

public class PrefebController : MonoBehaviour
{
	public float speed = 0.5f;

	void Start()
	{
		Object.Destroy(this.gameObject, 25f);
	}

	void Update()
	{
		// Speed changes once per frame, not per second, by the right axis's y; a level right axis
		// keeps it constant.
		this.speed -= this.transform.right.y;
		this.transform.position -= this.transform.right * Time.deltaTime * this.speed;
	}
}
