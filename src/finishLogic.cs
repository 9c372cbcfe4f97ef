/*
 * When the player enters this trigger, the level counts as won: died is cleared, the player's
 * money goes to PersistentScript.addMoney, and EndScene loads.
 */
using UnityEngine;

public class finishLogic : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "Player"){
			PersistentScript.died = false;
			PersistentScript.addMoney(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().money);
			Application.LoadLevel("EndScene");
		}
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
}
