/*
 * Drives its object forward at speed units per second each frame while not stopped;
 * OnTriggerEnter1 stops it and OnTriggerExit1 releases it.
 */
using UnityEngine;

public class EnemyVehicalControls : MonoBehaviour
{
	public float speed;
	private bool isStop;

	void Update()
	{
		if (!this.isStop)
		{
			this.transform.position += this.transform.forward * this.speed * Time.deltaTime;
		}
	}

	public void OnTriggerEnter1(Collider other)
	{
		this.isStop = true;
	}

	public void OnTriggerExit1(Collider other)
	{
		this.isStop = false;
	}
}
