/*
 * Checks what the game scripts do to objects, UI fields and the shared static flags, advancing
 * time only through Engine.Run in whole 0.02 s frames, so 1.46 s means 73 frames. xUnit builds a
 * new JobTests for each test, so the scene field's initializer clears the engine each time. The
 * engine lists and GlobalGameHandler are static, so parallel test runs are turned off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test lays out the example's scene anew and drives the scripts through the engine stand-in's frames.
public class JobTests
{
	readonly Scene scene = new Scene();
	PlayerManager pm => this.scene.Manager;

	static void Run(float seconds) => Engine.Run(seconds);
	static string Target(PlayerManager pm) => pm.GetComponent<EVP.VehicleCameraController>().target.name;

	[Fact]
	public void FirstFrameHasTheRobotOnFoot()
	{
		pm.Robot.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Run(0.02f);
		Assert.Equal(1f, pm.Robot.transform.forward.x, 3);
		Assert.False(pm.Car.activeSelf);
		Assert.True(pm.RobotControl.activeSelf);
		Assert.Equal(1f, pm.healthbar.fillAmount);
		Assert.Equal("Robot", Target(pm));
		Assert.Same(pm.Robot, pm.GetComponent<RadarSystem>().Player);
		Assert.Equal(GlobalGameHandler.GameState.GameStart, GlobalGameHandler.gameState);
		pm.SetPostionCar();
		Assert.Equal(1f, pm.Car.transform.forward.x, 3);
	}

	[Fact]
	public void HealthBarFollowsDamageAndLevelEndsTwoSecondsAfterZero()
	{
		Run(0.02f);
		// Damage 40 shows as fill 0.4 (40 / 100) one frame later.
		GlobalGameHandler.damage_player = 40f;
		Run(0.02f);
		Assert.Equal(0.4f, pm.healthbar.fillAmount, 3);
		GlobalGameHandler.damage_player = 0f;
		// The level-over flag must still be false 1.9 s after health hits zero and must be set by
		// 2.1 s.
		Run(1.9f);
		Assert.Equal(0f, pm.healthbar.fillAmount);
		Assert.False(GlobalGameHandler.LevelOverFlag);
		Run(0.2f);
		Assert.True(GlobalGameHandler.LevelOverFlag);
	}

	[Fact]
	public void PauseIgnoresKeysAndHealth()
	{
		Run(0.02f);
		// Scene resets only damage_player and LevelOverFlag, so this flag is cleared again below
		// to keep it out of later tests.
		GlobalGameHandler.LevelPauseFlag = true;
		GlobalGameHandler.damage_player = 40f;
		Engine.Press(KeyCode.T);
		Run(0.5f);
		Assert.True(pm.Robot.activeSelf);
		Assert.Equal(1f, pm.healthbar.fillAmount);
		GlobalGameHandler.LevelPauseFlag = false;
		Run(0.02f);
		Assert.Equal(0.4f, pm.healthbar.fillAmount, 3);
	}

	[Fact]
	public void RobotTurnsIntoCarAndBack()
	{
		Run(0.02f);
		// Frame moves the press into GetKeyDown's set, so the next frame's Updates see it.
		Engine.Press(KeyCode.T);
		Run(0.02f);
		Assert.False(pm.Robot.activeSelf);
		// z 2 matches CarPlace, 2 units ahead of the robot at the origin.
		Assert.Equal(2f, pm.Car.transform.position.z, 3);
		Assert.True(pm.Transformer.activeSelf);
		Assert.False(pm.RobotControl.activeSelf || pm.CarControl.activeSelf);
		Assert.Equal("TransformerView", Target(pm));
		Run(1.1f);
		// Scale 2 is the tween's to value, reached once its 1 s duration has run.
		Assert.Equal(2f, pm.Transformer.transform.localScale.x, 3);
		Run(4.8f);
		Assert.True(pm.Transformer.activeSelf);
		// 5.92 s after the press the transformer is still shown; by 6.12 s the car has taken over.
		Run(0.2f);
		Assert.Equal(0f, pm.Car.transform.position.z, 3);
		Assert.True(pm.CarControl.activeSelf);
		Assert.False(pm.Transformer.activeSelf);
		Assert.Equal("Car", Target(pm));
		Assert.Same(pm.Car, pm.GetComponent<RadarSystem>().Player);

		pm.Car.transform.position = new Vector3(3f, 0f, 4f);
		Engine.Press(KeyCode.T);
		Run(0.02f);
		// z 3 matches TransformerPlace's spot, local z -1 under the car at z 4.
		Assert.Equal(3f, pm.Transformer.transform.position.z, 3);
		Assert.True(pm.Car.GetComponent<Rigidbody>().isKinematic);
		Run(0.9f);
		Assert.True(pm.Car.GetComponent<Rigidbody>().isKinematic);
		Run(0.2f);
		// isKinematic holds through about 0.92 s and is cleared by 1.12 s, when the scale is back
		// to 1.
		Assert.False(pm.Car.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(1f, pm.Transformer.transform.localScale.x, 3);
		Run(5.85f);
		Assert.False(pm.Robot.activeSelf);
		Run(0.1f);
		Assert.Equal(new Vector3(3f, 0f, 4f).ToString(), pm.Robot.transform.position.ToString());
		Assert.False(pm.Car.activeSelf);
		Assert.True(pm.RobotControl.activeSelf);
		Assert.Equal("Robot", Target(pm));
		Assert.Same(pm.Robot, pm.GetComponent<RadarSystem>().Player);
	}

	[Fact]
	public void FightMovesLockTheButtonsUntilTheyEnd()
	{
		Animator animator = pm.Robot.GetComponent<Animator>();
		Run(0.02f);
		pm.RobotKick(0);
		Assert.True(pm.KickCol.GetComponent<BoxCollider>().enabled);
		Assert.Equal("Kick", animator.state);
		Assert.False(pm.Kick.interactable || pm.Punch.interactable || pm.Attack.interactable);
		// 73 frames after the kick the buttons are still locked, and three more frames free them.
		Run(1.46f);
		Assert.False(pm.Kick.interactable);
		Run(0.06f);
		Assert.True(pm.Kick.interactable && pm.Punch.interactable && pm.Attack.interactable);
		Assert.False(pm.KickCol.GetComponent<BoxCollider>().enabled);

		pm.RobotKick(1);
		Assert.True(pm.PunchCol.GetComponent<BoxCollider>().enabled);
		Assert.Equal("Punch", animator.state);
		Run(1.6f);

		pm.Robot.transform.position = new Vector3(2f, 0f, 3f);
		pm.RobotKick(2);
		Assert.Equal(new Vector3(2f, 10f, 3.05f).ToString(), pm.Robot.transform.position.ToString());
		Assert.True(pm.AttackCol.GetComponent<BoxCollider>().enabled && pm.KickCol.GetComponent<BoxCollider>().enabled);
		Assert.Equal("Attack", animator.state);
		Run(2.9f);
		Assert.False(pm.Attack.interactable);
		Run(0.2f);
		Assert.True(pm.Attack.interactable);
		Assert.Equal(28.05f, pm.Robot.transform.position.z, 3);
		Assert.False(pm.AttackCol.GetComponent<BoxCollider>().enabled);

		pm.RobotKick(3);
		Assert.Equal("Fire", animator.state);
		Assert.True(pm.Kick.interactable);
	}

	[Fact]
	public void RobotFliesAndLands()
	{
		Transform robot = pm.Robot.transform;
		Run(2.5f);
		pm.HulkStatus_Fun(1);
		Run(0.02f);
		Assert.Equal(1, GlobalGameHandler.HulkStatus);
		Assert.Equal("Fly", pm.Robot.GetComponent<Animator>().state);
		Assert.Equal(0f, pm.JoyStick.xAxisGravity);
		Assert.Equal((60f, 50f), (pm.JoyStick.speed.x, pm.JoyStick.speed.y));
		Assert.False(pm.Kick.gameObject.activeSelf || pm.Punch.gameObject.activeSelf || pm.Attack.gameObject.activeSelf || pm.flybtn.activeSelf);
		Assert.True(pm.up.activeSelf && pm.down.activeSelf && pm.flyexit.activeSelf);

		pm.FlyControlUpPress();
		Run(1f);
		pm.FlyControlUpRelease();
		float height = robot.position.y;
		Assert.True(height > 9f);
		Run(0.5f);
		Assert.Equal(height, robot.position.y);

		pm.HulkStatus_Fun(1);
		Run(0.02f);
		Assert.Equal(0, GlobalGameHandler.HulkStatus);
		Assert.Equal("Land", pm.Robot.GetComponent<Animator>().state);
		Assert.Equal(20f, pm.JoyStick.yAxisGravity);
		Assert.Equal((40f, 30f), (pm.JoyStick.speed.x, pm.JoyStick.speed.y));
		pm.FlyControlDownPress();
		// The fight buttons must come back between height / 5 - 0.2 and height / 5 + 0.2 seconds
		// after down is pressed.
		Run(height / 5f - 0.2f);
		Assert.False(pm.Kick.gameObject.activeSelf);
		Run(0.4f);
		pm.FlyControlDownRelease();
		Assert.True(pm.Kick.gameObject.activeSelf && pm.flybtn.activeSelf);
		Assert.False(pm.up.activeSelf || pm.down.activeSelf);

		pm.HulkStatus_Fun(5);
		Assert.Equal(5, GlobalGameHandler.HulkStatus);
		Assert.Equal("Land", pm.Robot.GetComponent<Animator>().state);
	}

	[Fact]
	public void ButtonsWalkAndTurnTheRobot()
	{
		PlayerMovement move = this.scene.Movement;
		Animator animator = pm.Robot.GetComponent<Animator>();
		Run(0.02f);
		move.OnBtnForwardUp(true);
		// 1 s at speed 5 takes the robot to z 5, which is checked after the release.
		Run(1f);
		move.OnBtnForwardUp(false);
		Assert.False(animator.enabled);
		Run(0.5f);
		Assert.Equal(5f, pm.Robot.transform.position.z, 3);
		move.OnBtnReverseDown(true);
		Run(0.4f);
		Assert.True(animator.enabled);
		move.OnBtnReverseDown(false);
		// 0.4 s in reverse at speed 5 brings z back from 5 to 3.
		Assert.Equal(3f, pm.Robot.transform.position.z, 3);
		move.OnBtnRightDown(true);
		Run(1f);
		move.OnBtnRightDown(false);
		// 1 s at turnSpeed 90 turns the robot 90°, so forward is (1, 0, 0); half a second to the
		// left turns it back 45°, giving forward z = cos 45° = 0.7071.
		Assert.Equal(1f, pm.Robot.transform.forward.x, 3);
		move.OnBtnLeftDown(true);
		Run(0.5f);
		move.OnBtnLeftDown(false);
		Assert.Equal(0.7071f, pm.Robot.transform.forward.z, 3);
	}

	[Fact]
	public void EnemyCarWaitsWhileRobotOrCarIsAheadAndDrivesOnWhenClear()
	{
		Transform enemy = this.scene.Enemy.transform;
		PlayerRayController ray = this.scene.Enemy.GetComponent<PlayerRayController>();
		Run(2f);
		float z = enemy.position.z;
		// 11.5 is z 20 less 5 per second for 1.7 s: the enemy has stopped.
		Assert.Equal(11.5f, z, 3);
		Run(1f);
		Assert.Equal(z, enemy.position.z);
		// 0.5 is the near face of the unit box of the robot's CharacterController at the origin.
		Assert.Equal(0.5f, ray.GetHitPoint().z, 3);
		Assert.False(ray.isGroundedd);

		Engine.Press(KeyCode.T);
		Run(6.2f);
		Assert.Equal(z, enemy.position.z);

		// Ground is a unit box at z 4, so its near face at 4.5 becomes the hit point.
		GameObject ground = new GameObject("Ground") { tag = "Ground" };
		ground.AddComponent<BoxCollider>();
		ground.transform.position = new Vector3(0f, 0f, 4f);
		Run(0.02f);
		Assert.True(ray.isGroundedd);
		Assert.Equal(4.5f, ray.GetHitPoint().z, 3);
		Run(1f);
		Assert.Equal(z - 5f, enemy.position.z, 1);

		pm.Car.SetActive(false);
		// Raycast skips inactive objects, so nothing is hit and the enemy drives another 5 units.
		ground.SetActive(false);
		Run(1f);
		Assert.Equal(z - 10f, enemy.position.z, 1);
		Assert.False(ray.isGroundedd);
	}

	[Fact]
	public void SpawnersTakeTurnsSendingOutPrefabsThatSlideAndVanish()
	{
		PrefebGenerator first = this.scene.Spawner.GetComponent<PrefebGenerator>();
		PrefebGenerator second = this.scene.Spawner.transform.GetChild(0).GetComponent<PrefebGenerator>();
		Run(4.9f);
		GameObject[] spawned = Engine.Objects.Where(o => o.GetComponent<PrefebController>() != null).ToArray();
		// There are clones from both spawners: at z 0 from the first and at z 5 from its child.
		Assert.Contains(spawned, o => o.transform.position.z == 0f);
		Assert.Contains(spawned, o => o.transform.position.z == 5f);
		Assert.True(first.enabled && second.enabled);
		Run(0.2f);
		// By 5.1 s the first spawner is off and the second on; 5 s later they swap, 5 being
		// GenerateTime.
		Assert.False(first.enabled);
		Assert.True(second.enabled);
		Run(5f);
		Assert.True(first.enabled);
		Assert.False(second.enabled);

		// Engine.Objects keeps creation order, so this is the earliest clone, made at t 2.00 by
		// the first spawner.
		GameObject prefab = spawned.First();
		float x = prefab.transform.position.x;
		Run(2f);
		Assert.Equal(x - 1f, prefab.transform.position.x, 3);
		Run(14.8f);
		Assert.Contains(prefab, Engine.Objects);
		Run(0.2f);
		// The clone is still present 24.9 s after it spawned and is gone by 25.1 s.
		Assert.DoesNotContain(prefab, Engine.Objects);
	}
}
