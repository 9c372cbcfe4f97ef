/*
 * Each frame, activates this object whenever the Manager's shopScript has a non-empty active
 * value.
 */
using UnityEngine;

public class buyLogic : MonoBehaviour
{
	shopScript shop;

	// Use this for initialization
	void Start ()
	{
		shop = GameObject.Find ("Manager").GetComponent<shopScript> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (shop.active != string.Empty){
			gameObject.SetActive(true);
		}
	}
}
