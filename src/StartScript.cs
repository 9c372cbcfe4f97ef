/*
 * Menu buttons load either the map scene or the tutorial scene.
 */
using UnityEngine;

public class StartScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	public void loadLevel(){
		Application.LoadLevel ("MapScene");
	}

	/// <summary>
	/// TestScene is the scene PlayerScript treats as the tutorial, with a restart on death and a
	/// bonus bullet per chest.
	/// </summary>
	public void tutorialLevel(){
		Application.LoadLevel ("TestScene");
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
