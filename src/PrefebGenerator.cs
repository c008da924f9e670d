/*
 * Clones prefab at its own position and rotation every interval seconds; the 0.001 slack absorbs
 * float drift in the summed frame times.
 */
using UnityEngine;

public class PrefebGenerator : MonoBehaviour
{
	public GameObject prefab;
	public float interval;
	private float time;

	void Update()
	{
		this.time += Time.deltaTime;
		if (this.time >= this.interval - 0.001f)
		{
			this.time = 0f;
			Object.Instantiate(this.prefab, this.transform.position, this.transform.rotation);
		}
	}
}
