/*
 * Moves and turns the Robot object directly by transform while the four button flags are held,
 * enabling the Animator whenever a flag acts. The button handlers set or clear the flags, and each
 * release disables the Animator; turn releases also turn off root motion.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovement : MonoBehaviour
{
	public Animator Player;
	public GameObject Robot;
	public float speed;
	public float turnSpeed;
	public float tyreSpeed;
	public bool Forward;
	public bool LeftRotate;
	public bool RightRotate;
	public bool Reverse;

	void Start()
	{
		
	}
	
	/// <summary>
	/// Speed is in units per second and turnSpeed in degrees per second; the flags add together, so
	/// holding forward and reverse together cancels the movement.
	/// </summary>
	void Update()
	{
		if (this.Forward)
		{
			this.Player.GetComponent<Animator>().enabled = true;
			this.Robot.transform.Translate(Vector3.forward * this.speed * Time.deltaTime);
		}
		if (this.Reverse)
		{
			this.Player.GetComponent<Animator>().enabled = true;
			this.Robot.transform.Translate(Vector3.forward * -this.speed * Time.deltaTime);
		}
		if (this.LeftRotate)
		{
			this.Player.GetComponent<Animator>().enabled = true;
			this.Robot.transform.Rotate(0f, -this.turnSpeed * Time.deltaTime, 0f);
		}
		if (this.RightRotate)
		{
			this.Player.GetComponent<Animator>().enabled = true;
			this.Robot.transform.Rotate(0f, this.turnSpeed * Time.deltaTime, 0f);
		}
	}
	
	/// <summary>
	/// Takes the new state rather than only handling release. Passing false disables the Animator
	/// even while other flags are held, and Update turns it back on the next frame if one is.
	/// </summary>
	public void OnBtnForwardUp(bool Fwd)
	{
		this.Forward = Fwd;
		if (!this.Forward)
		{
			this.Player.GetComponent<Animator>().enabled = false;
		}
	}
	
	public void OnBtnReverseDown(bool Rev)
	{
		if (Rev)
		{
			this.Reverse = true;
		}
		if (!Rev)
		{
			this.Reverse = false;
			this.Player.GetComponent<Animator>().enabled = false;
		}
	}

	public void OnBtnRightDown(bool Right)
	{
		if (Right)
		{
			this.RightRotate = true;
		}
		if (!Right)
		{
			this.RightRotate = false;
			this.Player.GetComponent<Animator>().enabled = false;
			this.Player.GetComponent<Animator>().applyRootMotion = false;
		}
	}

	public void OnBtnLeftDown(bool Left)
	{
		if (Left)
		{
			this.LeftRotate = true;
		}
		if (!Left)
		{
			this.LeftRotate = false;
			this.Player.GetComponent<Animator>().enabled = false;
			this.Player.GetComponent<Animator>().applyRootMotion = false;
		}
	}
	/// <summary>
	/// Plays ForwardRelease and clears Forward after 0.3 seconds.
	/// </summary>
	IEnumerator ForwardWait()
	{
		yield return new WaitForSeconds(0.3f);
		this.Player.GetComponent<Animator>().Play("ForwardRelease");
		this.Forward = false;
	}
}
