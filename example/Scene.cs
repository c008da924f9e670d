// The host's part: lays out the objects of the game's scene and sets the scripts' public fields, as the editor would.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the objects that the host and the tests inspect or drive.
/// </summary>
public class Scene
{
	public readonly PlayerManager Manager;
	public readonly PlayerMovement Movement;
	public readonly GameObject Enemy;
	public readonly GameObject Spawner;

	public Scene()
	{
		// Clearing the engine first lets each new Scene, as each test builds one, start from no
		// objects and time zero; damage_player and LevelOverFlag are static, so they are reset
		// here as well.
		Engine.Clear();
		GlobalGameHandler.damage_player = 100f;
		GlobalGameHandler.LevelOverFlag = false;

		GameObject robot = Make("Robot", null, 0f, 0f, 0f, "Robot");
		robot.AddComponent<Animator>();
		robot.AddComponent<CharacterController>();
		// Marker 2 units ahead of the robot, moving and turning with it as its child.
		Make("CarPlace", robot.transform, 0f, 0f, 2f);
		GameObject car = Make("Car", null, 0f, 0f, 0f, "Palyer");
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>();
		for (int i = 0; i < 3; i++)
		{
			Make("Wheel", car.transform, 0f, 0f, 0f);
		}
		// Marker 1 unit behind the car's origin (local z -1).
		Make("TransformerPlace", car.transform, 0f, 0f, -1f);
		GameObject transformer = Make("Transformer", null, 0f, 0f, 0f);
		TweenScale tween = transformer.AddComponent<TweenScale>();
		// With from left at scale one and duration at 1 s, the tween grows the transformer to
		// twice its size over one second.
		tween.to = new Vector3(2f, 2f, 2f);
		transformer.AddComponent<Animation>();
		Make("TransformerView", transformer.transform, 0f, 2f, 0f);

		GameObject robotControl = Make("RobotControl", null, 0f, 0f, 0f);
		this.Movement = robotControl.AddComponent<PlayerMovement>();
		this.Movement.Robot = robot;
		this.Movement.Player = robot.GetComponent<Animator>();
		this.Movement.speed = 5f;
		this.Movement.turnSpeed = 90f;

		GameObject camera = Make("Camera", null, 0f, 0f, 0f);
		this.Manager = camera.AddComponent<PlayerManager>();
		camera.AddComponent<EVP.VehicleCameraController>();
		camera.AddComponent<RadarSystem>();
		PlayerManager pm = this.Manager;
		pm.Robot = robot;
		pm.Car = car;
		pm.Transformer = transformer;
		pm.RobotControl = robotControl;
		pm.CarControl = Make("CarControl", null, 0f, 0f, 0f);
		pm.PlayerExplostion = Make("PlayerExplostion", null, 0f, 0f, 0f);
		pm.healthbar = Make("HealthBar", null, 0f, 0f, 0f).AddComponent<Image>();
		pm.Kick = Make("Kick", null, 0f, 0f, 0f).AddComponent<Button>();
		pm.Punch = Make("Punch", null, 0f, 0f, 0f).AddComponent<Button>();
		pm.Attack = Make("Attack", null, 0f, 0f, 0f).AddComponent<Button>();
		pm.KickCol = Hitbox("KickCol", robot);
		pm.PunchCol = Hitbox("PunchCol", robot);
		pm.AttackCol = Hitbox("AttackCol", robot);
		pm.up = Make("up", null, 0f, 0f, 0f);
		pm.down = Make("down", null, 0f, 0f, 0f);
		pm.flybtn = Make("flybtn", null, 0f, 0f, 0f);
		pm.flyexit = Make("flyexit", null, 0f, 0f, 0f);
		pm.JoyStick = Make("Joystick", null, 0f, 0f, 0f).AddComponent<EasyJoystick>();

		// Turned 180° about y, so its forward is (0, 0, -1): at speed 5 it drives from z 20 toward
		// the robot at the origin.
		this.Enemy = Make("EnemyCar", null, 0f, 0f, 20f, "EnemyCar");
		this.Enemy.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		this.Enemy.AddComponent<BoxCollider>();
		this.Enemy.AddComponent<EnemyVehicalControls>().speed = 5f;
		this.Enemy.AddComponent<PlayerRayController>().length = 10f;
		// Six children one unit ahead in local z, which is world z 19 once the parent is turned;
		// the last one, index 5, is named Sensor.
		for (int i = 0; i < 6; i++)
		{
			Make(i == 5 ? "Sensor" : "Part", this.Enemy.transform, 0f, 0f, 1f);
		}

		// The template is taken out of Engine.Objects so it gets no frames and is not counted, yet
		// Instantiate still copies its PrefebController.
		GameObject prefab = Make("Prefab", null, 0f, 0f, 0f);
		prefab.AddComponent<PrefebController>();
		Engine.Objects.Remove(prefab);
		// Spawns every 2 s at (30, 0, 0).
		this.Spawner = Make("Spawner", null, 30f, 0f, 0f);
		PrefebGenerator generator = this.Spawner.AddComponent<PrefebGenerator>();
		generator.prefab = prefab;
		generator.interval = 2f;
		// Child at local z 5, which is world (30, 0, 5) because the spawner is unturned; it spawns
		// every 3 s.
		GameObject second = Make("Spawner2", this.Spawner.transform, 0f, 0f, 5f);
		generator = second.AddComponent<PrefebGenerator>();
		generator.prefab = prefab;
		generator.interval = 3f;
		second.AddComponent<PrefebControl>().GenerateTime = 5f;
	}

	static GameObject Make(string name, Transform parent, float x, float y, float z, string tag = "Untagged")
	{
		GameObject obj = new GameObject(name) { tag = tag };
		obj.transform.SetParent(parent);
		// Coordinates are local to parent, or world coordinates when parent is null.
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}

	static GameObject Hitbox(string name, GameObject robot)
	{
		GameObject obj = Make(name, robot.transform, 0f, 1f, 1f);
		// While disabled, the box is skipped by Physics.Raycast until something enables it.
		obj.AddComponent<BoxCollider>().enabled = false;
		return obj;
	}
}
