/*
 * Alternates which PrefebGenerator is enabled, the parent's or this object's, every GenerateTime
 * seconds, restarting the countdown from the Inspector value saved in Start.
 */
using UnityEngine;

public class PrefebControl : MonoBehaviour
{
	public float GenerateTime;
	private bool status;
	private float init;
	
	void Start()
	{
		this.init = this.GenerateTime;
	}
	
	void Update()
	{
		this.GenerateTime -= Time.deltaTime;
		if (this.GenerateTime <= 0f)
		{
			// The first expiry enables this object's generator; for example, with 5, this object
			// generates from 5 to 10 seconds and the parent from 10 to 15.
			this.status = !this.status;
			if (this.status)
			{
				this.transform.parent.gameObject.GetComponent<PrefebGenerator>().enabled = false;
				this.gameObject.GetComponent<PrefebGenerator>().enabled = true;
			}
			else
			{
				this.transform.parent.gameObject.GetComponent<PrefebGenerator>().enabled = true;
				this.gameObject.GetComponent<PrefebGenerator>().enabled = false;
			}
			this.GenerateTime = this.init;
		}
	}
}
