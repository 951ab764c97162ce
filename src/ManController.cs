/*
 * Tracks which car door trigger the player stands in, passing it to GameManager as vehicle and
 * showing EnterCar. Also runs the player's five-hit health bar, which ends in death and
 * GameManager's failure screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManController : MonoBehaviour {

	public GameObject Car, model, death;

	Animator anim;


	public GameObject PoliceCar;


	public Image EnterCar;

	GameObject vehicle;

	public GameManager gm;

	public Image healthbarfill, healthbarfillbg;

	public AudioClip hurt;

	public float health = 1;

	void Start () {
		anim = model.GetComponent<Animator>();
	}
	
	void Update () {
	}

    /// <summary>
    /// Both door tags are handled the same way, so the door entered last becomes vehicle.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("carDoor"))
        {
            EnterCar.gameObject.SetActive(true);

            gm.vehicle = other.gameObject;
        }
        else if (other.gameObject.CompareTag("PolicecarDoor"))
        {
            EnterCar.gameObject.SetActive(true);
            gm.vehicle = other.gameObject;
        }
    }

	/// <summary>
	/// Refills the bar to full; the background copies this component's own enabled flag.
	/// </summary>
	public void healthbarshow()
	{
		healthbarfill.enabled = true;
		healthbarfill.fillAmount = 1f;
		healthbarfillbg.enabled = enabled;
	}
		
	/// <summary>
	/// Each hit takes 0.2 off the fill, rounded to fifths so that the fifth hit from a full bar
	/// brings it to exactly 0.
	/// </summary>
	public void healthbar()
	{
		healthbarfill.fillAmount = Mathf.Round((healthbarfill.fillAmount - 0.2f) * 5f) / 5f;
		anim.Play ("Hit");
		GetComponent<AudioSource>().PlayOneShot(hurt,0.8f);
		// Destroy takes effect at the end of the frame, so the lines after it still run.
		// showfailure is invoked on gm, which survives the player's removal.
		if (healthbarfill.fillAmount == 0f) {
			healthbarfillbg.enabled = false;
			Instantiate(death, transform.position, transform.rotation);
			Destroy(gameObject);
			gm.joystick.SetActive(false);
			gm.Invoke ("showfailure",3);
		}
	}

    /// <summary>
    /// Clears vehicle so that GameManager.tractorcontrol returns early once the player walks away.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("carDoor"))
        {
            EnterCar.gameObject.SetActive(false);
            gm.vehicle = null;
        }
        if (other.gameObject.CompareTag("PolicecarDoor"))
        {
            EnterCar.gameObject.SetActive(false);
            gm.vehicle = null;
        }

    }



}
