/*
 * Runs one mission scene. Start reads MadLevel.arguments ("L1" to "L10") to pick a level index,
 * activates that level's objects, and places the player, car and parking spot from parallel
 * arrays. On Android devices it also starts the ad SDKs. ManController stores the door trigger the
 * player stands in as vehicle, and the enter and exit methods swap control, camera and rigidbody
 * state between the player and that car. Setting levelup makes Update start one ad coroutine plus
 * LevelCompleted. The success, failure, pause and info screens freeze play through Time.timeScale
 * = 0; Resume, ok and the scene-loading methods set it back to 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Overwritten in Start by the first InterstitialAdTest found in the scene. Add2, Add5 and the
	/// Android block of Start call it.
	/// </summary>
	public InterstitialAdTest fbads;
	public  GameObject Car;
	public GameObject Player;
	public GameObject Camera;
    [HideInInspector]
    public  GameObject vehicle;
	public Canvas RCC;
	public Canvas StoryCanvas;
	public Canvas MainCanvas;
	/// <summary>
	/// Leveltext, Playerposition, CarPosition, Levels and ParkingPosition share one index, 0 for
	/// "L1" up to 9 for "L10". Each needs at least ten entries in matching order.
	/// </summary>
	public string[] Leveltext;
	public GameObject Joystick;
	public GameObject[] Playerposition;
	public GameObject[] CarPosition;
	public GameObject[] Levels;
	public GameObject[] ParkingPosition;
	public GameObject Parking;
	public AudioClip Success, Failsound;
	AudioSource audio;
	public Image successGUI, rateUsGUI, pausebutton, pause, Failure, home, Next, Ok;
	/// <summary>
	/// Start sets this per level: 179 for L1 and L2, 239 for L3 and L4, and 299 for L5 to L10.
	/// </summary>
	public float timeleft;
	public Image info;
	public Image healthbar,healthbarbg;

	public GameObject Story;
	public GameObject LevelInfo;
	public Transform PoliceCarArrow;
	public GameObject canvasother;
	public bool levelfail;
    /// <summary>
    /// Update polls this flag. When it is true, Update starts the current level's ad and
    /// LevelCompleted and clears the flag in the same frame, so completion runs once per raise.
    /// </summary>
    public bool levelup;

	[HideInInspector]
	public int level;

	/// <summary>
	/// Kept apart from Joystick: showfailure and ManController's death path turn this one off,
	/// while the other methods toggle Joystick.
	/// </summary>
	public GameObject joystick;
	public Image EnterCar;
	public Image ExitCar;
	int index;
	public int story;
	/// <summary>
	/// Storybook arms this once Next appears. Update acts on it only once, because hide clears it
	/// as soon as it starts.
	/// </summary>
	bool storynext;
	public bool nextstory;



	/// <summary>
	/// Every level branch below tests arguments for equality, so an argument outside "L1" to "L10"
	/// leaves every level root inactive.
	/// </summary>
	void Start () {
		fbads = FindObjectOfType(typeof(InterstitialAdTest)) as InterstitialAdTest;
		nextstory = false;
		index = 0;

		// All panels start hidden and the camera follows the player on foot; the chosen level
		// branch then shows only what that level needs.
		RCC.enabled = false;
		MainCanvas.enabled = true;
		Joystick.SetActive(false);
		RCC.gameObject.SetActive(false);
		Camera.SetActive(true);
		healthbar.enabled = false;
		healthbarbg.enabled = false;

		Camera.GetComponent<VehicleCamera>().target = Player.transform;
		Camera.GetComponent<VehicleCamera>().ManViewSet();

		PoliceCarArrow.gameObject.SetActive(false);
		Parking.gameObject.SetActive (false);

		rateUsGUI.gameObject.SetActive(false);
		Story.gameObject.SetActive (false);
		successGUI.gameObject.SetActive(false);
		pause.gameObject.SetActive (false);
		Failure.gameObject.SetActive (false);
		pausebutton.gameObject.SetActive (false);
		EnterCar.gameObject.SetActive (false);
		ExitCar.gameObject.SetActive (false);
		StoryCanvas.enabled = false;
		canvasother.gameObject.SetActive (true);
		Ok.enabled = false;
		Next.enabled = false;
		Car.GetComponent<CarControl> ().decreasetime = false;
		// Ad SDKs start only on a real Android device; the Add coroutines and PauseMenu repeat the
		// same test before showing ads.
		if(Application.platform == RuntimePlatform.Android && !Application.isEditor)
		{
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
			// The banner is addressed by the name "defaultBanner", which next also uses to remove
			// it before leaving the scene.
			admob.Admob.Instance().removeBanner ("defaultBanner");
			admob.Admob.Instance().initAdmob (Adpack.AD_MOB_ID, Adpack.AD_MOB_INTERSTITIAL_ID);
			admob.Admob.Instance().showBannerRelative (admob.AdSize.SmartBanner, admob.AdPosition.TOP_CENTER, 0, "defaultBanner");
			Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID",0);
			admob.Admob.Instance().loadInterstitial();
			fbads.LoadInterstitial();
		}

		// Every level root is switched off first so that only the one chosen below ends up active.
		foreach(GameObject g in Levels)
		{
			g.SetActive(false);
		}
		audio = GetComponent<AudioSource>();


		// Only L1 can open the story. The PlayerPrefs key "story" stays 0 until Storybook's wait
		// completes and writes 1.
		if(MadLevelManager.MadLevel.arguments == "L1")
		{
			level = 0;
			timeleft = 179;

			if(PlayerPrefs.GetInt("story") == 0)
			{
				StartCoroutine(Storybook());
			}

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[0];
			StartCoroutine(Okbutton());

			Player.gameObject.SetActive(true);
			Player.transform.position = Playerposition[0].transform.position;
			// L1 places no car, so the player faces the first child of the level root; L4, L6 and
			// L9 do the same.
			Player.transform.LookAt(Levels[level].transform.GetChild (0));

			Levels[0].gameObject.SetActive(true);

			Parking.transform.position = ParkingPosition[0].transform.position;
			Parking.transform.rotation = ParkingPosition[0].transform.rotation;
		}
		// Levels with a car (L2, L3, L5, L7) activate Car, move it to CarPosition at the same
		// index, and turn the player to face it.
		if(MadLevelManager.MadLevel.arguments == "L2")
		{
			level = 1;
			timeleft = 179;

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[1];
			StartCoroutine(Okbutton());

			Player.gameObject.SetActive(true);
			Player.transform.position = Playerposition[1].transform.position;
			Player.transform.LookAt (CarPosition[level].transform);

			Car.gameObject.SetActive(true);
			Car.transform.position = CarPosition[1].transform.position;
			Car.transform.rotation = CarPosition[1].transform.rotation;

			Levels[1].gameObject.SetActive(true);

			Parking.transform.position = ParkingPosition[1].transform.position;
			Parking.transform.rotation = ParkingPosition[1].transform.rotation;
		}
		if(MadLevelManager.MadLevel.arguments == "L3")
		{
			level = 2;
			timeleft = 239;

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[2];
			StartCoroutine(Okbutton());

			Player.gameObject.SetActive(true);
			Player.transform.position = Playerposition[2].transform.position;
			Player.transform.LookAt (CarPosition[level].transform);

			Car.gameObject.SetActive(true);
			Car.transform.position = CarPosition[2].transform.position;
			Car.transform.rotation = CarPosition[2].transform.rotation;

			Levels[2].gameObject.SetActive(true);

			Parking.transform.position = ParkingPosition[2].transform.position;
			Parking.transform.rotation = ParkingPosition[2].transform.rotation;
		}
		if(MadLevelManager.MadLevel.arguments == "L4")
		{
			level = 3;
			timeleft = 239;

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[3];
			StartCoroutine(Okbutton());
			Player.gameObject.SetActive(true);
			Player.transform.position = Playerposition[3].transform.position;
	 		Player.transform.LookAt (Levels[3].transform.GetChild(0));

			Levels[3].gameObject.SetActive(true);

			Parking.transform.position = ParkingPosition[3].transform.position;
			Parking.transform.rotation = ParkingPosition[3].transform.rotation;
		}
		if(MadLevelManager.MadLevel.arguments == "L5")
		{
			level = 4;
			timeleft = 299;

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[4];
			StartCoroutine(Okbutton());
			// L5, L6, L8 and L10 refill and show the player's health bar.
			Player.GetComponent<ManController>().healthbarshow ();
			Player.gameObject.SetActive(true);
			Player.transform.position = Playerposition[4].transform.position;
			Player.transform.LookAt (CarPosition[level].transform);

			Car.gameObject.SetActive(true);
			Car.transform.position = CarPosition[4].transform.position;
			Car.transform.rotation = CarPosition[4].transform.rotation;

			Levels[4].gameObject.SetActive(true);

			Parking.transform.position = ParkingPosition[4].transform.position;
			Parking.transform.rotation = ParkingPosition[4].transform.rotation;
		}
		if(MadLevelManager.MadLevel.arguments == "L6")
		{
			level = 5;
			timeleft = 299;

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[5];
			StartCoroutine(Okbutton());
			Player.GetComponent<ManController>().healthbarshow();
			Player.gameObject.SetActive(true);
			Player.transform.position = Playerposition[5].transform.position;
			Player.transform.LookAt (Levels[5].transform.GetChild(0));

			Levels[5].gameObject.SetActive(true);

			Parking.transform.position = ParkingPosition[5].transform.position;
			Parking.transform.rotation = ParkingPosition[5].transform.rotation;
		}
		if(MadLevelManager.MadLevel.arguments == "L7")
		{
			level = 6;
			timeleft = 299;

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[6];
			StartCoroutine(Okbutton());
			Player.gameObject.SetActive(true);
			Player.transform.position = Playerposition[6].transform.position;
			Player.transform.LookAt (CarPosition[6].transform);

			Car.gameObject.SetActive(true);
			Car.transform.position = CarPosition[6].transform.position;
			Car.transform.rotation = CarPosition[6].transform.rotation;
			Levels[6].gameObject.SetActive(true);

			Parking.transform.position = ParkingPosition[6].transform.position;
			Parking.transform.rotation = ParkingPosition[6].transform.rotation;
		}
		if(MadLevelManager.MadLevel.arguments == "L8")
		{
			level = 7;
			timeleft = 299;

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[7];
			StartCoroutine(Okbutton());
			Player.gameObject.SetActive(true);
			Player.GetComponent<ManController>().healthbarshow();
			Player.transform.position = Playerposition[7].transform.position;
			Player.transform.LookAt (CarPosition[7].transform);

			// L8 and L10 move Car to their CarPosition without calling SetActive on it, so its
			// active state is whatever the scene gives it.
			Car.transform.position = CarPosition[7].transform.position;
			Car.transform.rotation = CarPosition[7].transform.rotation;
			Levels[7].gameObject.SetActive(true);

			Parking.transform.position = ParkingPosition[7].transform.position;
			Parking.transform.rotation = ParkingPosition[7].transform.rotation;
		}
		if(MadLevelManager.MadLevel.arguments == "L9")
		{
			level = 8;
			timeleft = 299;

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[8];
			StartCoroutine(Okbutton());
			Player.gameObject.SetActive(true);
			Player.transform.position = Playerposition[8].transform.position;
			Player.transform.LookAt (Levels[level].transform.GetChild(0));

			Levels[8].gameObject.SetActive(true);

			Parking.transform.position = ParkingPosition[8].transform.position;
			Parking.transform.rotation = ParkingPosition[8].transform.rotation;
		}
		if(MadLevelManager.MadLevel.arguments == "L10")
		{
			level = 9;
			timeleft = 299;

			LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[9];
			StartCoroutine(Okbutton());
			Player.GetComponent<ManController>().healthbarshow ();
			Player.gameObject.SetActive(true);
			Player.transform.position = Playerposition[9].transform.position;
			Player.transform.LookAt (CarPosition[9].transform);

			Car.transform.position = CarPosition[9].transform.position;
			Car.transform.rotation = CarPosition[9].transform.rotation;
			Levels[9].gameObject.SetActive(true);
			Parking.transform.position = ParkingPosition[9].transform.position;
			Parking.transform.rotation = ParkingPosition[9].transform.rotation;
		}
	}

	/// <summary>
	/// Each Add coroutine waits 1.5 s of scaled time, less than LevelCompleted's 3 s, so the ad is
	/// requested before showSuccess sets timeScale to 0. This one tries Unity Ads first, then an
	/// AdMob interstitial only if one has loaded; if neither is ready, nothing is shown.
	/// </summary>
	IEnumerator Add1()
	{
		yield return new WaitForSeconds (1.5f);
		Debug.Log ("Test");
		if(Application.platform == RuntimePlatform.Android && !Application.isEditor)
		{
			if(UnityEngine.Advertisements.Advertisement.IsReady())
			{
				Advertisement.Show();
			}
			else if(admob.Admob.Instance().isInterstitialReady())
			{
				admob.Admob.Instance().showInterstitial();
			}
		}
	}
	/// <summary>
	/// Shows the InterstitialAdTest interstitial without a readiness check.
	/// </summary>
	IEnumerator Add2()
	{
		yield return new WaitForSeconds (1.5f);
		if(Application.platform == RuntimePlatform.Android && !Application.isEditor)
		{
			
			fbads.ShowInterstitial();
		}
	}
	/// <summary>
	/// Same order as Add1: Unity Ads, then AdMob if its interstitial is ready.
	/// </summary>
	IEnumerator Add3()
	{
		yield return new WaitForSeconds (1.5f);
		if(Application.platform == RuntimePlatform.Android && !Application.isEditor)
		{
			if(UnityEngine.Advertisements.Advertisement.IsReady())
			{
				Advertisement.Show();
			}
			else if(admob.Admob.Instance().isInterstitialReady())
			{
				admob.Admob.Instance().showInterstitial();
			}
		}
	}
	/// <summary>
	/// Falls back to Heyzap's interstitial without an availability check.
	/// </summary>
	IEnumerator Add4()
	{
		yield return new WaitForSeconds (1.5f);
		if(Application.platform == RuntimePlatform.Android && !Application.isEditor)
		{
			if(UnityEngine.Advertisements.Advertisement.IsReady())
			{
				Advertisement.Show();
			}
			else 
			{
				Heyzap.HZInterstitialAd.Show();
			}
		}
	}
	IEnumerator Add5()
	{
		yield return new WaitForSeconds (1.5f);

		if(Application.platform == RuntimePlatform.Android && !Application.isEditor)
		{
			
			fbads.ShowInterstitial();
		}
	}


    /// <summary>
    /// Levels pair with ad coroutines by position: L1 and L6 use Add1, L2 and L7 use Add2, and so
    /// on up to L5 and L10 with Add5.
    /// </summary>
    void Update()
    {
		// Starts the story auto-advance. hide clears storynext at once, so only one hide coroutine
		// starts even though this check runs every frame.
		if(storynext == true && Next.enabled == true)
		{
			StartCoroutine(hide());
		}
        if (levelfail == true)
        {
            levelfail = false;
        }
        if (MadLevelManager.MadLevel.arguments == "L1" && levelup == true)
        {
            StartCoroutine(Add1()); 
		    StartCoroutine(LevelCompleted()); 
            levelup = false;
        }
        if (MadLevelManager.MadLevel.arguments == "L2" && levelup == true)
        {
			StartCoroutine(Add2());
			StartCoroutine(LevelCompleted()); 
            levelup = false;
        }
        if (MadLevelManager.MadLevel.arguments == "L3" && levelup == true)
        {
			StartCoroutine(Add3()); 
			StartCoroutine(LevelCompleted()); 
            levelup = false;
        }
        if (MadLevelManager.MadLevel.arguments == "L4" && levelup == true)
        {
			StartCoroutine(Add4()); 
			StartCoroutine(LevelCompleted()); 
            levelup = false;
        }
        if (MadLevelManager.MadLevel.arguments == "L5" && levelup == true)
        {
			StartCoroutine(Add5()); 
			StartCoroutine(LevelCompleted()); 
            levelup = false;
        }

        if (MadLevelManager.MadLevel.arguments == "L6" && levelup == true)
        {
			StartCoroutine(Add1()); 
			StartCoroutine(LevelCompleted()); 
            levelup = false;
        }
        if (MadLevelManager.MadLevel.arguments == "L7" && levelup == true)
        {
			StartCoroutine(Add2()); 
			StartCoroutine(LevelCompleted()); 
            levelup = false;
        }
        if (MadLevelManager.MadLevel.arguments == "L8" && levelup == true)
        {
			StartCoroutine(Add3());
			StartCoroutine(LevelCompleted()); 
            levelup = false;
        }
        if (MadLevelManager.MadLevel.arguments == "L9" && levelup == true)
        {
			StartCoroutine(Add4());
			StartCoroutine(LevelCompleted()); 
            levelup = false;
        }
        if (MadLevelManager.MadLevel.arguments == "L10" && levelup == true)
        {
			StartCoroutine(Add5());
			StartCoroutine(LevelCompleted()); 
            levelup = false;
        }
    }

	/// <summary>
	/// Enables the Ok button after 3 s of scaled time in total (1 s, then 2 s).
	/// </summary>
	IEnumerator Okbutton()
	{
		
		yield return new WaitForSeconds (1f);

		yield return new WaitForSeconds (2f);

		Ok.enabled = true;
	}
	/// <summary>
	/// Saves progress and disables controls at once; the sound and success screen follow 3 s later.
	/// levelcomplete starts this same sequence without an ad.
	/// </summary>
	IEnumerator LevelCompleted()
	{
		
		MadLevelManager.MadLevelProfile.SetCompleted (MadLevelManager.MadLevel.currentLevelName, true);
		pausebutton.enabled = false;
		RCC.enabled = false;
		Joystick.SetActive (false);
		ExitCar.enabled = false;
		yield return new WaitForSeconds (3f);
		successsound ();
		showSuccess ();
	}
	public void levelcomplete(){
		StartCoroutine(LevelCompleted());
	}
	/// <summary>
	/// Freezes time after a 5 s scaled wait.
	/// </summary>
	IEnumerator rates()
	{
		yield return new WaitForSeconds (5f);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Reverse of tractorcontrol: the player reappears at the car's exit point, and camera and
	/// joystick return to the player on foot.
	/// </summary>
	public void ExitCarControl()
	{
        // The tag picks which control component holds the exit point and arrows. A vehicle with
        // neither tag skips both blocks but is still frozen.
        if (vehicle.tag == "carDoor")
        {
            Player.transform.position = vehicle.GetComponent<CarControl>().exitcar.transform.position;
            if (vehicle.GetComponent<CarControl>().arrow)
                vehicle.GetComponent<CarControl>().arrow.SetActive(false);
        }
		if(vehicle.tag == "PolicecarDoor")
		{
			Player.transform.position = vehicle.GetComponent<PoliceCarControl>().PoliceCarExit.transform.position;
			if(vehicle.GetComponent<PoliceCarControl>().PoliceCarArrow)
					vehicle.GetComponent<PoliceCarControl>().PoliceCarArrow.gameObject.SetActive(false);
			if(vehicle.GetComponent<PoliceCarControl>().PoliceCarDownArrow)
				vehicle.GetComponent<PoliceCarControl>().PoliceCarDownArrow.gameObject.SetActive(true);
		}
		Rigidbody rb = vehicle.GetComponent<Rigidbody>();
		// FreezeAll keeps the parked car from moving under physics until tractorcontrol sets the
		// constraints back to None.
		rb.constraints = RigidbodyConstraints.FreezeAll;

		Joystick.SetActive(true);
		RCC.enabled = false;
		Player.gameObject.SetActive(true);
		ExitCar.gameObject.SetActive(false);
		Camera.SetActive(true);
		Camera.GetComponent<VehicleCamera>().target = Player.transform;
		Camera.GetComponent<VehicleCamera>().ManViewSet();
		if(vehicle)
			vehicle.GetComponent<RCC_CarControllerV3>().enabled = false;
	}

	/// <summary>
	/// Puts the player into the car held in vehicle. It hides the player, enables RCC input and the
	/// car's RCC_CarControllerV3, and points the camera at the car.
	/// </summary>
	public void tractorcontrol()
	{
        // vehicle is null when the player is outside every door trigger, so entering does nothing
        // there.
        if (!vehicle)
        {
            return;
        }
        if (vehicle.tag == "carDoor")
        {
            if (vehicle.GetComponent<CarControl>().CarDownArrow)
                vehicle.GetComponent<CarControl>().CarDownArrow.gameObject.SetActive(false);
            if (vehicle.GetComponent<CarControl>().arrow)
                vehicle.GetComponent<CarControl>().arrow.SetActive(true);
        }

        // Entering the police car also shows the Parking target that Start positioned.
        if (vehicle.tag == "PolicecarDoor")
        {
            Parking.gameObject.SetActive(true);
            if (vehicle.GetComponent<PoliceCarControl>().PoliceCarDownArrow)
                vehicle.GetComponent<PoliceCarControl>().PoliceCarDownArrow.gameObject.SetActive(false);
            if (vehicle.GetComponent<PoliceCarControl>().PoliceCarArrow)
                vehicle.GetComponent<PoliceCarControl>().PoliceCarArrow.gameObject.SetActive(true);
        }

        Rigidbody rb = vehicle.GetComponent<Rigidbody>();
        // Releasing all constraints undoes ExitCarControl's FreezeAll so the car can drive.
        rb.constraints = RigidbodyConstraints.None;

        Joystick.SetActive(false);
        RCC.enabled = true;
        RCC.gameObject.SetActive(true);
        Player.gameObject.SetActive(false);
        EnterCar.gameObject.SetActive(false);
        ExitCar.gameObject.SetActive(true);
        Camera.SetActive(true);
        Camera.GetComponent<VehicleCamera>().target = vehicle.transform;
        Camera.GetComponent<VehicleCamera>().CarViewSet();
        if (vehicle)
            vehicle.GetComponent<RCC_CarControllerV3>().enabled = true;
    }

	public void successsound()
	{
		audio.PlayOneShot(Success,0.5f);
	}
	/// <summary>
	/// L3 shows the rate-us panel instead of the success panel. Either way, play freezes and RCC
	/// input stays off until a button resumes or loads a scene.
	/// </summary>
	public void showSuccess()
	{
		if(MadLevelManager.MadLevel.arguments == "L3")
		{
			rateUsGUI.gameObject.SetActive(true);
			Time.timeScale = 0;
		}
		else
		{
			successGUI.gameObject.SetActive(true);
		}
		canvasother.SetActive(false);
		RCC.enabled = false;
		Time.timeScale = 0;
	}

	/// <summary>
	/// Shows the story canvas in place of the main UI. After 13 s of scaled time it offers Next,
	/// arms storynext for Update, and records in PlayerPrefs that the story was seen.
	/// </summary>
	IEnumerator Storybook()
	{
		StoryCanvas.enabled = true;
		MainCanvas.enabled = false;
		canvasother.gameObject.SetActive (false);
		Story.gameObject.SetActive (true);
		pausebutton.gameObject.SetActive (false);
		yield return new WaitForSeconds (13f);
		Next.enabled = true;
		storynext = true;
		PlayerPrefs.SetInt("story",1);
	}

	/// <summary>
	/// If Next is still enabled 7 s later, nextinfo runs on its own. Once nextinfo has disabled
	/// Next, this check skips the call.
	/// </summary>
	IEnumerator hide()
	{
		storynext = false;
		yield return new WaitForSeconds (7f);
		if(Next.enabled == true)
			nextinfo ();
	}

    /// <summary>
    /// timeScale is global and survives scene loads, so it is reset here; otherwise the level
    /// select would open frozen.
    /// </summary>
    public void next()
    {
		admob.Admob.Instance().removeBanner ("defaultBanner");
        Application.LoadLevel("Madlevel");
        Time.timeScale = 1;
    }
    /// <summary>
    /// Marks the level done without playing it, then leaves the same way next does.
    /// </summary>
    public void SkipLevel()
    {
		MadLevelManager.MadLevelProfile.SetCompleted (MadLevelManager.MadLevel.currentLevelName, true);
		next ();
    }
	public void showinfo(){
		info.gameObject.SetActive (true);
		Time.timeScale = 0;
		pausebutton.gameObject.SetActive (false);
	}

	/// <summary>
	/// ManController calls this through Invoke 3 s after the player dies.
	/// </summary>
	public void showfailure()
	{
		audio.PlayOneShot(Failsound,0.7f);
		Failure.gameObject.SetActive (true);
		canvasother.SetActive (false);
		RCC.enabled = false;
		joystick.SetActive (false);
		Time.timeScale = 0;
	}

    /// <summary>
    /// Tries Heyzap first here, then AdMob if its interstitial has loaded.
    /// </summary>
    public void PauseMenu()
    {
        if(Application.platform == RuntimePlatform.Android && !Application.isEditor)
        {
			if(Heyzap.HZInterstitialAd.IsAvailable())
			{
				Heyzap.HZInterstitialAd.Show();
			}
			else if(admob.Admob.Instance().isInterstitialReady())
				admob.Admob.Instance().showInterstitial();
        }
        pausebutton.gameObject.SetActive(false);
        pause.gameObject.SetActive(true);
        EnterCar.gameObject.SetActive(false);
        ExitCar.gameObject.SetActive(false);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Reloads the current scene index, so Start runs again and reads the same MadLevel argument.
    /// </summary>
    public void Restart()
    {
		if(UnityEngine.Advertisements.Advertisement.IsReady())
		{
			Advertisement.Show();

		}
		else
		{
			Heyzap.HZInterstitialAd.Show();
		}
		
        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Closes the pause, info and rate-us panels in one call and restores normal time.
    /// </summary>
    public void Resume()
    {
		rateUsGUI.gameObject.SetActive(false);
		info.gameObject.SetActive(false);
        pause.gameObject.SetActive(false);
        pausebutton.gameObject.SetActive(true);
        Time.timeScale = 1;
    }

	/// <summary>
	/// Always shows Leveltext[0], which fits Start, where only L1 opens the story.
	/// </summary>
	public void nextinfo(){
	
		nextstory = false;
		StoryCanvas.enabled = false;
		canvasother.gameObject.SetActive (true);
		MainCanvas.enabled = true;
		Next.enabled = false;
		Ok.enabled = true;
		LevelInfo.gameObject.GetComponent<Text>().text = Leveltext[0];
		info.gameObject.SetActive(true);
	}

	/// <summary>
	/// Turns VehicleCamera off for 0.5 s of scaled time. ok sets timeScale to 1 in the same call,
	/// so this wait can finish.
	/// </summary>
	IEnumerator cameraBugFix()
	{
		Camera.GetComponent<VehicleCamera>().enabled = false;
		yield return new WaitForSeconds (0.5f);
		Camera.GetComponent<VehicleCamera>().enabled = true;
	}
    /// <summary>
    /// Closes the intro info panel and starts play. It shows the pause button and joystick, resets
    /// timeScale, and sets Car's decreasetime, which Start had cleared.
    /// </summary>
    public void ok(){

		Chartboost.showInterstitial (CBLocation.HomeScreen);

		StartCoroutine(cameraBugFix());
		storynext = false;
		Car.GetComponent<CarControl> ().decreasetime = true;
		pause.gameObject.SetActive (false);
		pausebutton.gameObject.SetActive (true);
		Joystick.SetActive (true);
		MainCanvas.enabled = true;
		info.gameObject.SetActive(false);
        Time.timeScale = 1;
    
    }
	public void Home()
	{
        Application.LoadLevel("Menu");
        Time.timeScale = 1;
	}
    /// <summary>
    /// Opens the store page built from Adpack.PACKAGE_NAME, then leaves for the level select
    /// through next.
    /// </summary>
    public void RateUs()
    {
        Application.OpenURL("market://details?id=" + Adpack.PACKAGE_NAME);
			next();
    }
    public void Exit()
	{
        Application.Quit();

	}
}
