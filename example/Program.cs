// The start: lays out the scene, runs a first frame, then carries out the lines of standard input, printing the state after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Invariant culture makes number parsing and printing use a dot on any machine locale, so "wait
// 2.5" reads as 2.5.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = new Scene();
// One 0.02 s frame runs Awake, Start and a first Update before the first state is printed.
Engine.Run(Engine.Step);
Console.WriteLine(State());
string line;
while ((line = Console.ReadLine()) != null)
{
	try
	{
		Carry(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		Console.WriteLine(State());
	}
	catch (Exception e)
	{
		// Invoke wraps errors in TargetInvocationException, so the inner message is shown; a blank
		// line lands here too, as words[0] is out of range.
		Console.WriteLine($"cannot carry out '{line}': {(e.InnerException ?? e).Message}");
	}
}

// key T, wait 2.5, Class.Method args (a button's call on the scene's component), Class.field value (a static field).
void Carry(string[] words)
{
	if (words[0] == "wait")
	{
		// Seconds round to whole frames (2.5 / 0.02 gives 125), and wait skips the extra frame
		// that the other commands take.
		Engine.Run(float.Parse(words[1]));
		return;
	}
	if (words[0] == "key")
	{
		Engine.Press(Enum.Parse<KeyCode>(words[1]));
	}
	else
	{
		string[] name = words[0].Split('.');
		// A missing type throws, and a word with no dot fails on name[1].
		Type type = typeof(PlayerManager).Assembly.GetType(name[0], true);
		// A public static field of that name wins over a method: GlobalGameHandler.damage_player
		// 40 sets 40f.
		FieldInfo field = type.GetField(name[1], BindingFlags.Public | BindingFlags.Static);
		if (field != null)
		{
			field.SetValue(null, Convert.ChangeType(words[1], field.FieldType));
		}
		else
		{
			MethodInfo method = type.GetMethod(name[1]) ?? throw new MissingMethodException(words[0]);
			// The target is the first object, in creation order, that carries that component; if
			// there is none, this throws.
			object target = Engine.Objects.Select(o => o.GetComponent(type)).First(c => c != null);
			method.Invoke(target, method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray());
		}
	}
	// This frame turns a pressed key into GetKeyDown and lets the call's effects show in the
	// printed state.
	Engine.Run(Engine.Step);
}

string Shown(GameObject obj) => obj.activeSelf ? "shown" : "hidden";

string State()
{
	PlayerManager pm = scene.Manager;
	Animator animator = pm.Robot.GetComponent<Animator>();
	EVP.VehicleCameraController camera = pm.GetComponent<EVP.VehicleCameraController>();
	GameObject second = scene.Spawner.transform.GetChild(0).gameObject;
	return $"t={Time.time:0.00} | robot {Shown(pm.Robot)} {pm.Robot.transform.position} | car {Shown(pm.Car)} {pm.Car.transform.position}"
		+ $" | transformer {Shown(pm.Transformer)} x{pm.Transformer.transform.localScale.x:0.##} | health {pm.healthbar.fillAmount:0.##}"
		+ $" | over {GlobalGameHandler.LevelOverFlag} | hulk {GlobalGameHandler.HulkStatus} | anim {animator.state ?? "-"} {(animator.enabled ? "on" : "off")}"
		+ $" | kick {(pm.Kick.interactable ? "ready" : "busy")} {Shown(pm.Kick.gameObject)} | flybtn {Shown(pm.flybtn)} | up {Shown(pm.up)}"
		+ $" | camera {camera.target.name} radar {pm.GetComponent<RadarSystem>().Player.name}"
		+ $" | panel {(pm.RobotControl.activeSelf ? "robot" : pm.CarControl.activeSelf ? "car" : "none")} | enemy {scene.Enemy.transform.position}"
		+ $" | prefabs {Engine.Objects.Count(o => o.GetComponent<PrefebController>() != null)}"
		+ $" | generators {(scene.Spawner.GetComponent<PrefebGenerator>().enabled ? "on" : "off")}/{(second.GetComponent<PrefebGenerator>().enabled ? "on" : "off")}";
}
