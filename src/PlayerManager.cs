/*
 * Drives a player that switches between a robot form and a car form, with a separate Transformer
 * object shown during the change. Awake starts in robot form, and from then on Update runs only
 * while the level is unpaused and the state is GameStart; it handles the T key, the health bar,
 * death, the attack jump, and up, down and flight movement. UI buttons call the public methods,
 * which start coroutines that later restore buttons, hit colliders, control panels, radar and
 * camera settings. Shared state lives in static GlobalGameHandler fields such as HulkStatus,
 * damage_player, LevelPauseFlag and LevelOverFlag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
	public GameObject Car;
	public GameObject Robot;
	public GameObject Transformer;
	public Transform CartargetFixedPosition;
	public Transform CarTarget;

	public Transform RobottargetFixedPosition;
	public Transform RobotTarget;

	public GameObject CarControl;
	public GameObject RobotControl;

	public GameObject PlayerExplostion;

	public Image healthbar;
	public Button Kick;
	public Button Punch;
	public Button Attack;

	public GameObject KickCol;
	public GameObject PunchCol;
	public GameObject AttackCol;
	
	public GameObject up;
	public GameObject down;
	public GameObject flybtn;
	public GameObject flyexit;

	private Vector3 TargetPosition;
	private Quaternion TargetRotation;
	/// <summary>
	/// True while the player is, or is turning into, the car; RobotTransformation passes the old
	/// value to waitforCar and then flips it, and ChangeTarget reads it to choose the final form.
	/// </summary>
	private bool IsCar;
	private bool IsJump;
	private bool isFly = false;
	private bool isup;
	private bool isdown;

	/// <summary>
	/// Object whose pose Update samples and the SetPostion methods copy from: Robot after Awake,
	/// Transformer once RobotTransformation runs, Car after SetPostionCar; waitforCar leaves it
	/// unchanged.
	/// </summary>
	private GameObject Target;

	void Awake()
	{
		this.PlayerExplostion.SetActive(false);
		this.Car.SetActive(false);
		this.CarControl.SetActive(false);
		this.RobotControl.SetActive(true);
		this.Robot.SetActive(true);
		this.Transformer.SetActive(false);
		// A fill of 1 is a full bar; Update then tracks damage_player.
		this.healthbar.fillAmount = 1;
		GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameStart;
		this.Target = this.Robot;
		this.IsCar = false;

		GlobalGameHandler.LevelPauseFlag = false;

		// 0 is the landed mode and 1 is flight; HulkStatus_Fun and Update branch on these values.
		GlobalGameHandler.HulkStatus = 0;
	}

	void Start()
	{
		this.TargetPosition = this.Car.transform.position;
		TargetRotation = this.Car.transform.rotation;
		// Target is still Robot from Awake, so the robot keeps its position, its rotation is
		// reduced to yaw only, and the robot camera, controls and radar are applied.
		this.SetPostionRobot();
	}

	void Update()
	{
		if (!GlobalGameHandler.LevelPauseFlag)
		{
			if (GlobalGameHandler.gameState == GlobalGameHandler.GameState.GameStart)
			{
				this.TargetPosition = this.Target.transform.position;
				this.TargetRotation = this.Target.transform.rotation;

				if (Input.GetKeyDown(KeyCode.T))
				{
					this.RobotTransformation();
				}

				
				try {
					// damage_player is read as health on a 0 to 100 scale, for example 75 gives a
					// fill of 0.75; any exception from this assignment is swallowed.
					this.healthbar.fillAmount = GlobalGameHandler.damage_player * 0.01f;
				}
				catch{
				}

				// isOver makes this fire once, and CheckLevel raises LevelOverFlag 2 seconds
				// later.
				if (GlobalGameHandler.damage_player <= 0 && !isOver)
				{
					isOver = true;
					StartCoroutine(CheckLevel());
				}
				
				// IsJump is true during the 2.5 second window that waitforAttack opens; the
				// forward direction comes from this manager's own transform, not Robot's, and
				// gives 10 units per second.
				if (IsJump) {
					
					moveDirection = transform.TransformDirection(Vector3.forward) * 10;
					gravity -= 9.81f * Time.deltaTime;
					Robot.GetComponent<CharacterController>().Move(moveDirection * Time.deltaTime);

				}
				// isup and isdown follow the fly button press and release handlers; rising is 10
				// units per second and falling is 5, along the robot's local axes.
				if (isup) { 
					Debug.Log("up");
					this.Robot.transform.position += this.Robot.transform.TransformDirection(Vector3.up * 10f * Time.deltaTime); 
				}
				if (isdown) { 
					Debug.Log("down");
					this.Robot.transform.position += this.Robot.transform.TransformDirection(Vector3.down * 5f * Time.deltaTime); 
				}


				// Flight climbs and moves forward at 10 units per second each, but only until
				// waitForFly clears isFly 3 seconds after takeoff.
				if (isFly) { 

					if (GlobalGameHandler.HulkStatus == 1) { 


						this.Robot.transform.position += this.Robot.transform.TransformDirection(Vector3.up * 10f * Time.deltaTime); 
						this.Robot.transform.position += this.Robot.transform.TransformDirection(Vector3.forward * 10f * Time.deltaTime); 
					} 
				}
				// Each grounded frame in landed mode restores joystick gravity to 100 and starts
				// another waitForFly coroutine, which shows the attack buttons again once isFly is
				// false.
				if (Robot.GetComponent<CharacterController>().isGrounded)
				{

					if (GlobalGameHandler.HulkStatus == 0)
					{
						JoyStick.xAxisGravity = 100;
						JoyStick.yAxisGravity = 100;
						StartCoroutine(waitForFly(false));
					}
				}
			}
		}
	}
	
	private float gravity;
	private Vector3 moveDirection;

	public EasyJoystick JoyStick;

	private bool isOver;

	public void FlyControlUpPress(){
		this.isup = true;
	}
	public void FlyControlUpRelease(){
		this.isup = false;
	}
	public void FlyControlDownPress(){
		this.isdown = true;
	}
	public void FlyControlDownRelease(){
		this.isdown = false;
	}
	/// <summary>
	/// Toggles flight: if flight is already on, any request becomes 0. For example, a call with 1
	/// while landed starts flight, and a second call with 1 lands. Values other than 0 and 1 are
	/// only stored.
	/// </summary>
	public void HulkStatus_Fun(int status)
	{
		if (GlobalGameHandler.HulkStatus == 1) {
			status = 0 ;
		}

		if (status == 0)
		{
			GlobalGameHandler.HulkStatus = status; 
			Robot.GetComponent<Animator>().Play("Land");
			this.isFly = true;
			JoyStick.xAxisGravity = 20;
			JoyStick.yAxisGravity = 20;
			JoyStick.speed.x = 40;
			JoyStick.speed.y = 30;

			// isFly was just set true, so this call takes the first branch of waitForFly, even
			// though false is passed.
			StartCoroutine(waitForFly(false));
		}
		else if (status == 1)
		{
			GlobalGameHandler.HulkStatus = status; 
			this.isFly = true;
			Robot.GetComponent<Animator>().Play("Fly");
			JoyStick.xAxisGravity = 0;
			JoyStick.yAxisGravity = 0;
			JoyStick.speed.x = 60;
			JoyStick.speed.y = 50;

			StartCoroutine(waitForFly(true));
		}
		else 
		{
			GlobalGameHandler.HulkStatus = status; 
		}
	}
	/// <summary>
	/// Branches on the isFly field, not on its argument. The true branch hides the attack buttons,
	/// shows the fly exit, up and down buttons, and clears isFly after 3 seconds. The false branch
	/// does the reverse and clears it after 2.
	/// </summary>
	IEnumerator waitForFly(bool isFly)
	{
		if (this.isFly)
		{
			this.Kick.gameObject.SetActive(false);
			this.Punch.gameObject.SetActive(false);
			this.Attack.gameObject.SetActive(false);
			flyexit.SetActive(true);
			flybtn.SetActive(false);
			up.SetActive(true);
			down.SetActive(true);
			yield return new WaitForSeconds(3);
			this.isFly = false;
		}
		else
		{
			this.Kick.gameObject.SetActive(true);
			this.Punch.gameObject.SetActive(true);
			this.Attack.gameObject.SetActive(true);
			flyexit.SetActive(false);
			flybtn.SetActive(true);
			up.SetActive(false);
			down.SetActive(false);
			yield return new WaitForSeconds(2);
			this.isFly = false;
		}
	}

	/// <summary>
	/// Starts a change of form. Both control panels are hidden until waitforCar finishes, Target
	/// becomes the Transformer, and the camera follows the Transformer's first child with closer
	/// settings.
	/// </summary>
	public void RobotTransformation()
	{
		this.RobotControl.SetActive(false);
		this.CarControl.SetActive(false);
		if (this.IsCar)
		{
			this.Transformer.transform.position = this.Car.transform.GetChild(3).position;
			this.Transformer.transform.rotation = this.Car.transform.GetChild(3).rotation;

			this.Transformer.SetActive(true);
			// PlayReverse shrinks the transformer back, mirroring the PlayForward used for robot
			// to car.
			this.Transformer.GetComponent<TweenScale>().PlayReverse();

			this.Car.GetComponent<Rigidbody>().isKinematic = true;

			// This replaces the child-3 placement above with the current Target's pose.
			this.Transformer.transform.position = this.Target.transform.position;
			this.Transformer.transform.rotation = this.Target.transform.rotation;
		}
		else
		{
			Robot.SetActive(false);
			Car.SetActive(true);

			// The car appears at the robot's first child while the robot is hidden; waitforCar
			// moves it again after the tween.
			this.Car.transform.position = this.Robot.transform.GetChild(0).position;
			this.Car.transform.rotation = this.Robot.transform.GetChild(0).rotation;
			this.Transformer.transform.position = this.Robot.transform.position;
			this.Transformer.transform.rotation = this.Robot.transform.rotation;

			this.Transformer.SetActive(true);
			this.Transformer.GetComponent<TweenScale>().PlayForward();
		}

		// The old IsCar value is passed so the coroutine knows which way the change goes.
		StartCoroutine(this.waitforCar(this.IsCar));
		this.IsCar = !this.IsCar;

		this.Target = this.Transformer;

		this.GetComponent<EVP.VehicleCameraController>().target = this.Transformer.transform.GetChild(0);
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 3f;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 13.4f;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 4.86f;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
		this.GetComponent<EVP.VehicleCameraController>().targetFixedPosition = this.Transformer.transform;
	}

	/// <summary>
	/// Index 0 is kick, 1 punch, 2 the jumping attack and 3 fire. Indexes 0 to 2 disable all three
	/// buttons until waitforKick or waitforAttack re-enables them. Index 3 leaves the buttons
	/// alone, and any other index disables them with no coroutine to restore them.
	/// </summary>
	public void RobotKick(int i)
	{
		
		if (i == 0)
		{
			this.KickCol.GetComponent<BoxCollider>().enabled = true;
			this.Robot.GetComponent<Animator>().Play("Kick");
			StartCoroutine(waitforKick());
		}
		else if (i == 1)
		{
			this.PunchCol.GetComponent<BoxCollider>().enabled = true;
			this.Robot.GetComponent<Animator>().Play("Punch");
			StartCoroutine(waitforKick());
		}
		else if (i == 2)
		{
			// The CharacterController is turned off so that the direct jump to height 10 sticks;
			// waitforAttack turns it back on after 0.5 seconds.
			this.Robot.GetComponent<CharacterController>().enabled = false;
			this.Robot.transform.position = new Vector3(this.Robot.transform.position.x, 10, this.Robot.transform.position.z + 0.05f);

			this.AttackCol.GetComponent<BoxCollider>().enabled = true;
			this.KickCol.GetComponent<BoxCollider>().enabled = true;
			this.Robot.GetComponent<Animator>().Play("Attack");
			StartCoroutine(waitforAttack());
		}
		else if (i == 3)
		{
			this.Robot.GetComponent<Animator>().Play("Fire");
		}
		if (i != 3)
		{
			this.Kick.interactable = false;
			this.Punch.interactable = false;
			this.Attack.interactable = false;
		}
	}
	/// <summary>
	/// For car to robot (wasCar true), the car is released from kinematic after 1 second and the
	/// robot appears 6 seconds later, 7 in total. For robot to car, the car is placed and shown
	/// under car controls after 6 seconds.
	/// </summary>
	IEnumerator waitforCar(bool wasCar)
	{
		if (wasCar)
		{
			yield return new WaitForSeconds(1f);
			this.Car.GetComponent<Rigidbody>().isKinematic = false;
		}
		
      	yield return new WaitForSeconds(6f);

		if (!wasCar)
		{
			// Robot is inactive here, but its transform still holds the spot where the change
			// began.
			this.Car.transform.position = this.Robot.transform.position;
			this.Car.transform.rotation = this.Robot.transform.rotation;
			this.Car.GetComponent<Rigidbody>().isKinematic = false;
			this.RobotControl.SetActive(false);
			this.CarControl.SetActive(true);
			this.Transformer.SetActive(false);

			this.GetComponent<RadarSystem>().Player = this.Car;
			this.GetComponent<EVP.VehicleCameraController>().target = this.Car.transform;
			this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 3f;
			this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 11.4f;
			this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 8.2f;
			this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = true;
			this.GetComponent<EVP.VehicleCameraController>().targetFixedPosition = this.Car.transform;
		}
		else
		{
			this.Robot.transform.position = this.Car.transform.position;
			this.Robot.transform.rotation = this.Car.transform.rotation;
			this.Robot.SetActive(true);
			this.Car.SetActive(false);
			this.RobotControl.SetActive(true);
			this.CarControl.SetActive(false);
			this.Transformer.SetActive(false);


			this.GetComponent<RadarSystem>().Player = this.Robot;
			this.GetComponent<EVP.VehicleCameraController>().target = this.Robot.transform;
			this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 1f;
			this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 12.6f;
			this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 12.78f;
			this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
			this.GetComponent<EVP.VehicleCameraController>().targetFixedPosition = this.Robot.transform;
		}
	}
	/// <summary>
	/// After 1.5 seconds, re-enables the buttons and the controller and turns off all three hit
	/// colliders, whichever one the move used.
	/// </summary>
	IEnumerator waitforKick()
	{
		yield return new WaitForSeconds(1.5f);

		this.Kick.interactable = true;
		this.Punch.interactable = true;
		this.Attack.interactable = true;
		this.Robot.GetComponent<CharacterController>().enabled = true;
		this.KickCol.GetComponent<BoxCollider>().enabled = false;
		this.PunchCol.GetComponent<BoxCollider>().enabled = false;
		this.AttackCol.GetComponent<BoxCollider>().enabled = false;
	}
	/// <summary>
	/// The robot hangs at height 10 for 0.5 seconds with its controller off, then moves forward
	/// under IsJump for 2.5 seconds, 3 seconds in all, before buttons and colliders are reset.
	/// </summary>
	IEnumerator waitforAttack()
	{
		yield return new WaitForSeconds(0.5f);

		this.IsJump = true;
		this.Robot.GetComponent<CharacterController>().enabled = true;

		yield return new WaitForSeconds(2.5f);
		this.IsJump = false;

		this.Kick.interactable = true;
		this.Punch.interactable = true;
		this.Attack.interactable = true;
		this.Robot.GetComponent<CharacterController>().enabled = true;
		this.KickCol.GetComponent<BoxCollider>().enabled = false;
		this.PunchCol.GetComponent<BoxCollider>().enabled = false;
		this.AttackCol.GetComponent<BoxCollider>().enabled = false;
	}
	/// <summary>
	/// Makes the car the active form at Target's spot with the car camera, which follows velocity.
	/// The robot control panel is not touched here.
	/// </summary>
	public void SetPostionCar()
	{
		this.Car.transform.position = this.Target.transform.position;
		this.Car.transform.rotation = this.Target.transform.rotation;

		// Pitch is dropped but yaw and roll are kept; for example, Euler (15, 90, 5) becomes (0,
		// 90, 5).
		this.Car.transform.rotation = Quaternion.Euler(new Vector3(0f, this.Target.transform.rotation.eulerAngles.y, this.Target.transform.rotation.eulerAngles.z));
		this.Robot.SetActive(false);
		this.Target = this.Car;
		this.Car.SetActive(true);

		this.CarControl.SetActive(true);
		this.GetComponent<RadarSystem>().Player = this.Target;
		this.Transformer.SetActive(false);
		this.GetComponent<EVP.VehicleCameraController>().target = this.Target.transform;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 3f;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 11.4f;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 8.2f;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = true;
		this.GetComponent<EVP.VehicleCameraController>().targetFixedPosition = this.Target.transform;
	}

	public void SetPostionRobot()
	{
		this.Car.SetActive(false);
		this.Robot.transform.position = this.Target.transform.position;
		this.Robot.transform.rotation = this.Target.transform.rotation;

		// Only yaw survives here, so the robot stands upright; for example, (15, 90, 5) becomes
		// (0, 90, 0).
		this.Robot.transform.rotation = Quaternion.Euler(new Vector3(0f, this.Target.transform.rotation.eulerAngles.y, 0f));
		
		this.Robot.SetActive(true);
		this.Target = this.Robot;

		this.GetComponent<EVP.VehicleCameraController>().target = this.Target.transform;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 1f;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 12.6f;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 12.78f;
		this.GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
		this.GetComponent<EVP.VehicleCameraController>().targetFixedPosition = this.Target.transform;
		this.RobotControl.SetActive(true);
		this.GetComponent<RadarSystem>().Player = this.Target;
		this.Transformer.SetActive(false);
	}

	/// <summary>
	/// After 2 seconds, plays the legacy Transformation clip forward for car and backward for
	/// robot, then hands off to ChangeTarget.
	/// </summary>
	IEnumerator WaitForControl(bool IsCars)
	{
		yield return new WaitForSeconds(2f);
		if (IsCars)
		{
			this.Transformer.GetComponent<Animation>().enabled = true;
			this.Transformer.GetComponent<Animation>()["Transformation"].speed = 1;
			this.Transformer.GetComponent<Animation>().Play("Transformation");
		}
		else
		{
			this.Transformer.GetComponent<Animation>()["Transformation"].speed = -1;
			// With speed -1, the clip must start at its end time so that playback runs back to 0.
			this.Transformer.GetComponent<Animation>()["Transformation"].time = this.Transformer.GetComponent<Animation>()["Transformation"].length;
			this.Transformer.GetComponent<Animation>().enabled = true;
			this.Transformer.GetComponent<Animation>().Play("Transformation");
		}

		StartCoroutine(ChangeTarget());

	}

	/// <summary>
	/// Waits one clip length, disables the Animation so it stops driving the Transformer, waits 2
	/// more seconds, and then finalizes whichever form IsCar names.
	/// </summary>
	IEnumerator ChangeTarget()
	{
		yield return new WaitForSeconds(this.Transformer.GetComponent<Animation>()["Transformation"].length);
		this.Transformer.GetComponent<Animation>().enabled = false;
		yield return new WaitForSeconds(2f);
		if (IsCar)
		{
			this.SetPostionCar();
		}
		else
		{
			this.SetPostionRobot();
		}
	}
	/// <summary>
	/// The 2 second delay lets the death frame play before the level-over flag is raised.
	/// </summary>
	IEnumerator CheckLevel()
	{
		yield return new WaitForSeconds(2f);
		GlobalGameHandler.LevelOverFlag = true;
	}
}
