/*
 * Resets the world rotation every frame, so the mark stays upright whatever rotation it inherits.
 */
using UnityEngine;

public class exlamationmarkScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.rotation = Quaternion.identity;
	}
}
