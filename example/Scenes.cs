// The game's scenes, built in code as the editor would hold them, and registered with the engine
// stand-in in build order: the title screen, the level select and the level scene of all ten levels.
using System.Linq;
using System.Reflection;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Names of GameManager's Image fields whose objects go under canvasother instead of straight
	/// under MainCanvas; the field loop in BuildLevel checks each field name against this list.
	/// </summary>
	static readonly string[] Controls = { "pausebutton", "EnterCar", "ExitCar", "healthbar", "healthbarbg" };

	public static void Register()
	{
		// Set before any scene is built, so every script sees Android rather than the LinuxPlayer
		// default.
		Application.platform = RuntimePlatform.Android;
		// Registration order is the build order: Menu is index 0, Madlevel 1 and Level 2, which is
		// what Application.LoadLevel(int) and loadedLevel count by.
		EngineLoop.Register("Menu", BuildMenu);
		EngineLoop.Register("Madlevel", BuildLevelSelect);
		EngineLoop.Register("Level", BuildLevel);
	}

	static void BuildMenu()
	{
		Menu menu = new GameObject("Menu").AddComponent<Menu>();
		menu.Play = Ui<Image>("Play", null);
		menu.Exit = Ui<Image>("Exit", null);
	}

	// The level select waits for the host's "level" command.
	static void BuildLevelSelect()
	{
		// Names are built as "Level 1" to "Level 10", the same form that Program.Level gives
		// currentLevelName, so these keys match the ones a finished level is stored under.
		string[] done = Enumerable.Range(1, 10).Select(k => "Level " + k).Where(MadLevelProfile.IsCompleted).ToArray();
		Debug.Log("Level select, completed: " + (done.Length == 0 ? "none" : string.Join(", ", done)));
	}

	// The GameManager comes first, so that its Start places the player before MouseLook reads its angles.
	static void BuildLevel()
	{
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		gm.gameObject.AddComponent<AudioSource>();
		gm.Success = new AudioClip { name = "Success" };
		gm.Failsound = new AudioClip { name = "Failure" };
		gm.Leveltext = Enumerable.Range(1, 10).Select(k => "Level " + k + ": drive the police car to the parking").ToArray();
		gm.MainCanvas = Ui<Canvas>("MainCanvas", null);
		gm.StoryCanvas = Ui<Canvas>("StoryCanvas", null);
		gm.RCC = Ui<Canvas>("RCC", null);
		// canvasother sits inside MainCanvas, so disabling MainCanvas hides the controls placed
		// under it too.
		gm.canvasother = Child(gm.MainCanvas.gameObject, "canvasother", 0, 0);
		gm.info = Ui<Image>("info", gm.MainCanvas.gameObject);
		gm.pause = Ui<Image>("pause", gm.MainCanvas.gameObject);
		gm.home = Ui<Image>("home", gm.pause.gameObject);
		// Fills every public Image field that is still null with a new object named after the
		// field, which is why info, pause and home are assigned first and skipped here. Next goes
		// under StoryCanvas, Ok under info (which must already exist), a name in Controls such as
		// healthbar under canvasother, and any other name, such as Failure, under MainCanvas.
		foreach (FieldInfo f in typeof(GameManager).GetFields().Where(f => f.FieldType == typeof(Image) && f.GetValue(gm) == null))
			f.SetValue(gm, Ui<Image>(f.Name, f.Name == "Next" ? gm.StoryCanvas.gameObject : f.Name == "Ok" ? gm.info.gameObject
				: Controls.Contains(f.Name) ? gm.canvasother : gm.MainCanvas.gameObject));
		// The text lives under info, so it shows only while the info panel does.
		gm.LevelInfo = Ui<Text>("LevelInfo", gm.info.gameObject).gameObject;
		gm.Story = Child(gm.StoryCanvas.gameObject, "Story", 0, 0);
		// The same object is assigned to both the Joystick and the joystick fields.
		gm.Joystick = gm.joystick = Child(gm.canvasother, "Joystick", 0, 0);
		gm.PoliceCarArrow = new GameObject("PoliceCarArrow").transform;
		gm.Camera = new GameObject("Camera");
		gm.Camera.AddComponent<VehicleCamera>();
		new GameObject("InterstitialAdTest").AddComponent<InterstitialAdTest>();
		// BuildPlayer reads gm.EnterCar, healthbar and healthbarbg, so it has to run after the
		// field loop has created them.
		gm.Player = BuildPlayer(gm);
		gm.Car = BuildCar(gm);
		gm.Parking = Body("Parking", "Untagged", 0, 0);
		gm.Playerposition = Points("Playerposition", 0, 0, 0);
		gm.CarPosition = Points("CarPosition", 10, 10, 90);
		gm.ParkingPosition = Points("ParkingPosition", 0, 60, 180);
		gm.Levels = Enumerable.Range(1, 10).Select(k => BuildLevelRoot(gm, k)).ToArray();
	}

	static GameObject BuildPlayer(GameManager gm)
	{
		// Placed at z -100, apart from the level start points and cars, and tagged Player.
		GameObject player = Body("Player", "Player", 0, -100);
		player.AddComponent<AudioSource>();
		player.AddComponent<MouseLook>();
		ManController man = player.AddComponent<ManController>();
		man.gm = gm;
		man.model = Child(player, "model", 0, -100);
		man.model.AddComponent<Animator>();
		man.EnterCar = gm.EnterCar;
		man.healthbarfill = gm.healthbar;
		man.healthbarfillbg = gm.healthbarbg;
		man.hurt = new AudioClip { name = "hurt" };
		// The death template is kept under an inactive root, so it stays hidden and its scripts
		// get no frames.
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		man.death = Child(prefabs, "death", 0, 0);
		return player;
	}

	static GameObject BuildCar(GameManager gm)
	{
		// The car stands at x -50 and its exit 3 units away at x -47; its arrow stays off until
		// the car is entered.
		GameObject car = Vehicle("Car", "carDoor", -50, 0);
		CarControl control = car.AddComponent<CarControl>();
		control.gm = gm;
		control.exitcar = Child(car, "CarExit", -47, 0);
		control.arrow = Child(car, "CarArrow", -50, 0);
		control.arrow.SetActive(false);
		control.CarDownArrow = Child(car, "CarDownArrow", -50, 0).transform;
		return car;
	}

	// Level k's root, with its police car as the first child.
	static GameObject BuildLevelRoot(GameManager gm, int k)
	{
		GameObject root = new GameObject("Level" + k);
		// Each police car sits 20 left of its level's start point: level 1 at x -20, level 2 at
		// 80, level 10 at 880, all at z 20.
		float x = 100 * (k - 1) - 20;
		GameObject car = Vehicle("PoliceCar" + k, "PolicecarDoor", x, 20);
		car.transform.parent = root.transform;
		PoliceCarControl control = car.AddComponent<PoliceCarControl>();
		control.gm = gm;
		control.PoliceCarExit = Child(car, "PoliceCarExit" + k, x + 3, 20);
		control.PoliceCarArrow = Child(car, "PoliceCarArrow" + k, x, 20).transform;
		control.PoliceCarArrow.gameObject.SetActive(false);
		control.PoliceCarDownArrow = Child(car, "PoliceCarDownArrow" + k, x, 20).transform;
		return root;
	}

	static GameObject Vehicle(string name, string tag, float x, float z)
	{
		GameObject car = Body(name, tag, x, z);
		// Frozen, with its controller off, until the player gets in.
		car.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		car.AddComponent<RCC_CarControllerV3>().enabled = false;
		return car;
	}

	static GameObject Body(string name, string tag, float x, float z)
	{
		GameObject body = Child(null, name, x, z);
		body.tag = tag;
		// Every body gets a Collider, because Program.Trigger hands each object the other's
		// Collider.
		body.AddComponent<Collider>();
		return body;
	}

	// Ten places, one a level, 100 apart.
	static GameObject[] Points(string name, float x, float z, float yaw)
	{
		// Point i sits at x 100·i plus the given offset, one for each level index; for example,
		// CarPosition2 is at (210, 0, 10).
		GameObject[] points = Enumerable.Range(0, 10).Select(i => Child(null, name + i, 100 * i + x, z)).ToArray();
		foreach (GameObject point in points)
			point.transform.rotation = Quaternion.Euler(0, yaw, 0);
		return points;
	}

	static GameObject Child(GameObject parent, string name, float x, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, 0, z);
		g.transform.parent = parent == null ? null : parent.transform;
		return g;
	}

	static T Ui<T>(string name, GameObject parent) where T : Component, new()
	{
		// T needs a parameterless constructor because AddComponent creates it with new; the object
		// starts at the origin.
		return Child(parent, name, 0, 0).AddComponent<T>();
	}
}
