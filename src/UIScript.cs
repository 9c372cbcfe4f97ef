/*
 * Forwards UI button events to the PlayerScript on the object named "Player", which must exist
 * when Start runs.
 */
using UnityEngine;

public class UIScript : MonoBehaviour
{
	PlayerScript player;
	// Use this for initialization
	void Start ()
	{
		player = GameObject.Find ("Player").GetComponent<PlayerScript> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	public void Sprint(){
		player.sprint ();
	}
	public void doAction(){
		player.doAction ();
	}
}
