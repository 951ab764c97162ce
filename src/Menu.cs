/*
 * Main menu buttons: Playbutton opens the Madlevel level select and Exitbutton quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	public Image Play,Exit;

	void Start () {
		
	}

	public void Playbutton()
	{
		Application.LoadLevel("Madlevel");
	}
	public void Exitbutton()
	{
		Application.Quit();
	}

	void Update () {
	
	}
}
