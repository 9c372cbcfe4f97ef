/*
 * Shows the victory or loss panel based on PersistentScript.died and displays lastEarned plus
 * reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class endsceneLogic : MonoBehaviour
{
	GameObject loss;
	GameObject victory;

	// Use this for initialization
	void Start ()
	{
		// The lookups run before either panel is touched, so both tagged objects must be active
		// when the scene loads.
		loss = GameObject.FindGameObjectWithTag ("Loss");
		victory = GameObject.FindGameObjectWithTag ("Victory");
		loss.SetActive (true);
		victory.SetActive (true);

		if (!PersistentScript.died) {
			loss.SetActive (false);
		} else if (PersistentScript.died) {
			victory.SetActive (false);
		}
		GameObject.Find ("Money").GetComponent<Text> ().text = (PersistentScript.lastEarned + PersistentScript.reward) + "";
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	public void Restart(){
		// Restart loads LevelGen, while Menu returns to the map scene.
		Application.LoadLevel ("LevelGen");
	}
	public void Menu(){
		Application.LoadLevel ("MapScene");
	}
}
