/*
 * A flag that PlayerScript.doAction checks and sets, so each chest pays once.
 */
using UnityEngine;

public class chestScript : MonoBehaviour
{
	public bool wasOpened;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
