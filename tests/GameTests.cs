/*
 * Plays each behaviour of the game through the Scenes builders and EngineLoop frames, capturing
 * Console output in a StringWriter so that logged sounds, ads, URLs and quits can be asserted.
 * Engine state is static, so the constructor resets PlayerPrefs, timeScale and the Mouse X axis
 * and registers the scenes again before each test. Play loads the level for an argument and runs
 * one frame so every Start has run; Enter plays L2, touches the player to a vehicle and presses
 * enter. Timed rules are bracketed by running just short of and just past a deadline, such as 2.9
 * and then 0.2 seconds around 3.
 */
using System;
using System.IO;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, then the rules it rests on, each played through the start's
// scenes and the engine stand-in's frames.
public class GameTests
{
	/// <summary>
	/// Debug.Log writes to Console, so this log collects the sound, animation, ad and quit lines.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		// xUnit makes a new instance for each test, so each test starts with an empty log.
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		// Axis values persist between calls, so a test that moved the mouse would otherwise turn
		// the next test's player.
		Input.SetAxis("Mouse X", 0);
		// Registering a known name again replaces its builder without adding the name a second
		// time, so the scene indices stay 0, 1 and 2.
		Scenes.Register();
	}

	static GameManager Play(string argument)
	{
		Program.Level(argument);
		// Loading builds the scene at once; this frame runs each script's Start, after which
		// FindObjectOfType finds only the active GameManager.
		EngineLoop.Frame();
		return (GameManager)Object.FindObjectOfType(typeof(GameManager));
	}

	static GameManager Enter(string vehicle)
	{
		GameManager gm = Play("L2");
		Program.Trigger("Player", vehicle, "OnTriggerEnter");
		// Called directly, as the host does when a typed word names a public method.
		gm.tractorcontrol();
		EngineLoop.Frame();
		return gm;
	}

	/// <summary>
	/// Compass yaw in degrees from one point to another, measured from +z toward +x and wrapped to
	/// 0–360; a target straight along +x gives 90 and one along -z gives 180.
	/// </summary>
	static float Yaw(Vector3 from, Vector3 to) { return (MathF.Atan2(to.x - from.x, to.z - from.z) / Mathf.Deg2Rad + 360) % 360; }

	static Transform CameraTarget(GameManager gm) { return gm.Camera.GetComponent<VehicleCamera>().target; }

	[Fact]
	public void MenuPlayAsksForTheLevelSelectAndExitQuits()
	{
		EngineLoop.Load("Menu");
		Menu menu = (Menu)Object.FindObjectOfType(typeof(Menu));
		menu.Exitbutton();
		// Quit only logs and sets HasQuit, so the same menu can still be pressed afterwards.
		Assert.Contains("Application.Quit", log.ToString());
		menu.Playbutton();
		EngineLoop.Frame();
		Assert.Equal("Madlevel", EngineLoop.Scene);
	}

	/// <summary>
	/// Each row gives the level argument, the time budget it should start with, whether the health
	/// bar is enabled, and whether the player should face the car rather than the level's police
	/// car.
	/// </summary>
	[Theory]
	[InlineData("L1", 179, false, false)]
	[InlineData("L2", 179, false, true)]
	[InlineData("L3", 239, false, true)]
	[InlineData("L4", 239, false, false)]
	[InlineData("L5", 299, true, true)]
	[InlineData("L6", 299, true, false)]
	[InlineData("L7", 299, false, true)]
	[InlineData("L8", 299, true, true)]
	[InlineData("L9", 299, false, false)]
	[InlineData("L10", 299, true, true)]
	public void LevelStartPlacesTheLevel(string argument, float budget, bool health, bool facesCar)
	{
		GameManager gm = Play(argument);
		// The zero-based level index: "L10" gives 9.
		int k = int.Parse(argument.Substring(1)) - 1;
		// Exactly the chosen level's root is active, with the other nine off.
		Assert.Equal(new[] { k }, Enumerable.Range(0, 10).Where(i => gm.Levels[i].activeSelf));
		Assert.Equal(budget, gm.timeleft);
		Assert.Equal(health, gm.healthbar.enabled);
		Assert.Equal(gm.Leveltext[k], gm.LevelInfo.GetComponent<Text>().text);
		Vector3 at = gm.Playerposition[k].transform.position;
		Assert.Equal(at, gm.Player.transform.position);
		Transform faced = facesCar ? gm.Car.transform : gm.Levels[k].transform.GetChild(0);
		Assert.Equal(Yaw(at, faced.position), gm.Player.transform.rotation.eulerAngles.y, 2);
		if (facesCar)
		{
			Assert.Equal(gm.CarPosition[k].transform.position, faced.position);
			Assert.Equal(gm.CarPosition[k].transform.rotation, faced.rotation);
		}
		Assert.Equal(gm.ParkingPosition[k].transform.position, gm.Parking.transform.position);
		// Parking stays hidden until the police car is entered.
		Assert.False(gm.Parking.activeSelf);
	}

	[Fact]
	public void LevelStartsOnFootWithOkAfterThreeSeconds()
	{
		GameManager gm = Play("L2");
		Assert.True(gm.info.gameObject.activeSelf);
		Assert.True(gm.Player.activeSelf);
		Assert.Same(gm.Player.transform, CameraTarget(gm));
		Assert.False(gm.RCC.enabled);
		Assert.False(gm.Joystick.activeSelf);
		Assert.Contains("AdMob banner shown", log.ToString());
		// Run rounds to whole frames: 2.9 seconds is 145 frames, and the next 0.2 seconds crosses
		// the 3-second mark.
		EngineLoop.Run(2.9f);
		Assert.False(gm.Ok.enabled);
		EngineLoop.Run(0.2f);
		Assert.True(gm.Ok.enabled);
	}

	[Fact]
	public void AnArgumentThatNamesNoLevelLeavesEveryRootOff()
	{
		// "L11" gives index 10, which matches none of the ten roots.
		GameManager gm = Play("L11");
		Assert.All(gm.Levels, root => Assert.False(root.activeSelf));
	}

	[Fact]
	public void StoryShowsNextAfter13sAndTheInfoBySelf7sLater()
	{
		GameManager gm = Play("L1");
		Assert.True(gm.StoryCanvas.enabled && gm.Story.activeSelf);
		Assert.False(gm.MainCanvas.enabled);
		EngineLoop.Run(12.9f);
		Assert.False(gm.Next.enabled);
		EngineLoop.Run(0.2f);
		Assert.True(gm.Next.enabled);
		// After 13.1 seconds, 6.8 more reaches 19.9, just short of the 20 seconds at which the
		// info is expected; the next 0.2 seconds passes it.
		EngineLoop.Run(6.8f);
		Assert.False(gm.MainCanvas.enabled);
		EngineLoop.Run(0.2f);
		Assert.True(gm.MainCanvas.enabled && gm.info.gameObject.activeSelf);
		Assert.False(gm.StoryCanvas.enabled);
		Assert.Equal(gm.Leveltext[0], gm.LevelInfo.GetComponent<Text>().text);
	}

	[Fact]
	public void NextShowsTheInfoAtOnceAndOnlyOnce()
	{
		GameManager gm = Play("L1");
		EngineLoop.Run(13.1f);
		gm.nextinfo();
		Assert.True(gm.MainCanvas.enabled && gm.info.gameObject.activeSelf);
		gm.ok();
		// Waits past the 20-second mark to show that the timed info does not open again once Next
		// has shown it.
		EngineLoop.Run(7.1f);
		Assert.False(gm.info.gameObject.activeSelf);
	}

	[Fact]
	public void ASeenStoryDoesNotPlayAgain()
	{
		Play("L1");
		EngineLoop.Run(13.1f);
		// The second load throws away every object, so the story is skipped only through state
		// that outlives the scene.
		GameManager gm = Play("L1");
		Assert.False(gm.StoryCanvas.enabled || gm.Story.activeSelf);
	}

	[Fact]
	public void OkStartsPlayAndRestsTheCameraHalfASecond()
	{
		GameManager gm = Play("L2");
		gm.showinfo();
		gm.ok();
		Assert.False(gm.info.gameObject.activeSelf);
		Assert.True(gm.Joystick.activeSelf && gm.pausebutton.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		VehicleCamera follow = gm.Camera.GetComponent<VehicleCamera>();
		Assert.False(follow.enabled);
		EngineLoop.Run(0.6f);
		Assert.True(follow.enabled);
		// Even 0.6 seconds after ok, the budget has started to run down.
		Assert.True(gm.timeleft < 179);
	}

	[Fact]
	public void TimeBudgetRunsOutIntoTheFailureScreen()
	{
		GameManager gm = Play("L2");
		EngineLoop.Run(5);
		// Five seconds before ok leave the 179-second budget untouched.
		Assert.Equal(179, gm.timeleft);
		gm.ok();
		// CarControl takes 0.02 off the budget each frame; 178.9 seconds leave it just above 0,
		// and the next 0.2 seconds reach it.
		EngineLoop.Run(178.9f);
		Assert.False(gm.Failure.gameObject.activeSelf);
		EngineLoop.Run(0.2f);
		Assert.True(gm.Failure.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Sound Failure", log.ToString());
	}

	[Theory]
	[InlineData("Car")]
	[InlineData("PoliceCar2")]
	public void WalkingIntoADoorShowsEnterAndOutHidesIt(string vehicle)
	{
		GameManager gm = Play("L2");
		Program.Trigger("Player", vehicle, "OnTriggerEnter");
		Assert.True(gm.EnterCar.gameObject.activeSelf);
		Assert.Same(Program.Find(vehicle), gm.vehicle);
		Program.Trigger("Player", vehicle, "OnTriggerExit");
		Assert.False(gm.EnterCar.gameObject.activeSelf);
		Assert.Null(gm.vehicle);
	}

	[Fact]
	public void EnteringThePoliceCarHandsOverTheControlsAndShowsParking()
	{
		GameManager gm = Enter("PoliceCar2");
		GameObject car = gm.vehicle;
		PoliceCarControl police = car.GetComponent<PoliceCarControl>();
		Assert.False(gm.Player.activeSelf || gm.EnterCar.gameObject.activeSelf);
		Assert.True(gm.ExitCar.gameObject.activeSelf && gm.RCC.enabled && gm.RCC.gameObject.activeSelf);
		Assert.True(car.GetComponent<RCC_CarControllerV3>().enabled);
		Assert.Equal(RigidbodyConstraints.None, car.GetComponent<Rigidbody>().constraints);
		Assert.Same(car.transform, CameraTarget(gm));
		Assert.True(police.PoliceCarArrow.gameObject.activeSelf);
		Assert.False(police.PoliceCarDownArrow.gameObject.activeSelf);
		Assert.True(gm.Parking.activeSelf);
	}

	[Fact]
	public void EnteringTheCarShowsItsArrowButNotParking()
	{
		GameManager gm = Enter("Car");
		CarControl car = gm.Car.GetComponent<CarControl>();
		Assert.True(car.arrow.activeSelf);
		Assert.False(car.CarDownArrow.gameObject.activeSelf || gm.Parking.activeSelf);
	}

	[Fact]
	public void EnteringAwayFromAnyDoorChangesNothing()
	{
		GameManager gm = Play("L2");
		gm.tractorcontrol();
		Assert.True(gm.Player.activeSelf);
		Assert.False(gm.ExitCar.gameObject.activeSelf || gm.RCC.enabled);
		Assert.Same(gm.Player.transform, CameraTarget(gm));
	}

	[Theory]
	[InlineData("Car")]
	[InlineData("PoliceCar2")]
	public void LeavingPutsThePlayerAtTheExitAndFreezesTheCar(string vehicle)
	{
		GameManager gm = Enter(vehicle);
		GameObject car = gm.vehicle;
		PoliceCarControl police = car.GetComponent<PoliceCarControl>();
		// The implicit bool is false when GetComponent returns null, so the ordinary car's exit is
		// used there.
		GameObject exit = police ? police.PoliceCarExit : car.GetComponent<CarControl>().exitcar;
		gm.ExitCarControl();
		EngineLoop.Frame();
		Assert.True(gm.Player.activeSelf && gm.Joystick.activeSelf);
		Assert.Equal(exit.transform.position, gm.Player.transform.position);
		Assert.Equal(RigidbodyConstraints.FreezeAll, car.GetComponent<Rigidbody>().constraints);
		Assert.False(car.GetComponent<RCC_CarControllerV3>().enabled || gm.RCC.enabled || gm.ExitCar.gameObject.activeSelf);
		Assert.Same(gm.Player.transform, CameraTarget(gm));
		if (police)
		{
			Assert.False(police.PoliceCarArrow.gameObject.activeSelf);
			Assert.True(police.PoliceCarDownArrow.gameObject.activeSelf);
		}
	}

	[Fact]
	public void DrivingThePoliceCarIntoParkingCompletesTheLevel()
	{
		GameManager gm = Enter("PoliceCar2");
		// PoliceCarControl sets levelup when the object it touches is gm.Parking; the frame that
		// follows lets the GameManager act on it.
		Program.Trigger("PoliceCar2", "Parking", "OnTriggerEnter");
		EngineLoop.Frame();
		Assert.True(MadLevelProfile.IsCompleted("Level 2"));
		Assert.False(gm.pausebutton.enabled || gm.Joystick.activeSelf || gm.RCC.enabled);
		// The interstitial is expected by 1.6 seconds, and the success panel between 1.6 and 3.1
		// seconds.
		EngineLoop.Run(1.6f);
		Assert.Contains("Audience Network interstitial shown", log.ToString());
		Assert.False(gm.successGUI.gameObject.activeSelf);
		EngineLoop.Run(1.5f);
		Assert.True(gm.successGUI.gameObject.activeSelf);
		Assert.Contains("Sound Success", log.ToString());
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void LevelThreeShowsRateUsInPlaceOfSuccess()
	{
		GameManager gm = Play("L3");
		gm.levelcomplete();
		EngineLoop.Run(3.1f);
		Assert.True(gm.rateUsGUI.gameObject.activeSelf);
		Assert.False(gm.successGUI.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void FifthHitFromFullKillsThePlayerAndFailsTheLevel()
	{
		GameManager gm = Play("L5");
		ManController man = gm.Player.GetComponent<ManController>();
		Vector3 at = gm.Player.transform.position;
		// Four hits from full leave 0.2, so each hit takes 0.2 and the fifth reaches 0.
		for (int i = 0; i < 4; i++)
			man.healthbar();
		EngineLoop.Frame();
		// The implicit bool checks that the player has not been destroyed.
		Assert.True(gm.Player);
		Assert.Equal(0.2f, gm.healthbar.fillAmount, 3);
		Assert.Contains("Animation Hit", log.ToString());
		Assert.Contains("Sound hurt", log.ToString());
		man.healthbar();
		EngineLoop.Frame();
		Assert.Equal(0, gm.healthbar.fillAmount);
		Assert.False(gm.Player);
		// The death copy is expected where the player stood.
		Assert.Equal(at, Program.Find("death(Clone)").transform.position);
		Assert.False(gm.joystick.activeSelf);
		EngineLoop.Run(2.9f);
		Assert.False(gm.Failure.gameObject.activeSelf);
		EngineLoop.Run(0.2f);
		Assert.True(gm.Failure.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void PauseResumeAndShowinfo()
	{
		GameManager gm = Play("L2");
		gm.ok();
		gm.PauseMenu();
		Assert.True(gm.pause.gameObject.activeSelf);
		Assert.False(gm.pausebutton.gameObject.activeSelf || gm.EnterCar.gameObject.activeSelf || gm.ExitCar.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Heyzap interstitial shown", log.ToString());
		gm.showinfo();
		Assert.True(gm.info.gameObject.activeSelf);
		gm.Resume();
		Assert.False(gm.pause.gameObject.activeSelf || gm.info.gameObject.activeSelf || gm.rateUsGUI.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData("Restart", "Level")]
	[InlineData("Home", "Menu")]
	[InlineData("next", "Madlevel")]
	[InlineData("SkipLevel", "Madlevel")]
	public void LeavingTheLevelLoadsTheSceneUnpaused(string button, string scene)
	{
		GameManager gm = Play("L2");
		gm.showinfo();
		// Each button is called by name, as the host's click would call it.
		typeof(GameManager).GetMethod(button).Invoke(gm, null);
		EngineLoop.Frame();
		// Loading the next scene destroys the old GameManager, so its implicit bool is false.
		Assert.False(gm);
		Assert.Equal(scene, EngineLoop.Scene);
		Assert.Equal(1, Time.timeScale);
		// Only SkipLevel marks the level as completed.
		Assert.Equal(button == "SkipLevel", MadLevelProfile.IsCompleted("Level 2"));
	}

	[Fact]
	public void RateUsOpensTheStorePageThenGoesOnAsNext()
	{
		GameManager gm = Play("L2");
		// Cleared so that the URL line can only come from RateUs.
		log.GetStringBuilder().Clear();
		gm.RateUs();
		EngineLoop.Frame();
		Assert.Contains("Application.OpenURL market://details?id=" + Adpack.PACKAGE_NAME, log.ToString());
		Assert.Contains("AdMob banner removed", log.ToString());
		Assert.Equal("Madlevel", EngineLoop.Scene);
		gm.Exit();
		Assert.Contains("Application.Quit", log.ToString());
	}

	[Fact]
	public void MouseTurnsTheYawButNotWhilePaused()
	{
		GameManager gm = Play("L2");
		float yaw = gm.Player.transform.rotation.eulerAngles.y;
		Input.SetAxis("Mouse X", 1);
		EngineLoop.Frame();
		// A Mouse X of 1 turns the yaw by 100 × 0.02 = 2 degrees in one frame.
		Assert.Equal(yaw + 100 * EngineLoop.FrameTime, gm.Player.transform.rotation.eulerAngles.y, 3);
		gm.showinfo();
		// The axis still reads 1, but 50 frames with the info panel up should leave the yaw
		// unchanged.
		EngineLoop.Run(1);
		Assert.Equal(yaw + 100 * EngineLoop.FrameTime, gm.Player.transform.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void FollowCameraKeepsBehindAndAboveNearerOnFoot()
	{
		GameManager gm = Play("L2");
		Transform view = gm.Camera.transform, player = gm.Player.transform;
		Vector3 back = view.position - player.position;
		Assert.True(back.y > 0);
		// A negative dot product with the player's forward puts the camera behind the player.
		Assert.True(back.x * player.forward.x + back.z * player.forward.z < 0);
		Assert.Equal(Yaw(view.position, player.position), view.rotation.eulerAngles.y, 2);
		gm = Enter("Car");
		Vector3 behindCar = gm.Camera.transform.position - gm.Car.transform.position;
		// Compares horizontal distances squared: the camera sits 4 behind the player on foot (16)
		// and 8 behind the car (64).
		Assert.True(back.x * back.x + back.z * back.z < behindCar.x * behindCar.x + behindCar.z * behindCar.z);
	}
}
