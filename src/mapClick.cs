/*
 * Map button handler that writes a difficulty, level size, guard count and reward into
 * PersistentScript according to this object's name, then asks MapSettings to load the objective.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mapClick : MonoBehaviour {

	List<string> small;
    List<string> medium;

	// Use this for initialization
    void Start ()
    {
		small = new List<string>();
        small.Add("Aylesbury");
        small.Add("Newbury");
        small.Add("Crawley");
        small.Add("Rochester");
        small.Add("Sevenoaks");

        medium = new List<string>();
		medium.Add("Oxford");
        medium.Add("Cambridge");
        medium.Add("Colchester");
        medium.Add("St_Albans");
        medium.Add("Chelmsford");
        medium.Add("Reading");
        medium.Add("Basingstoke");
        medium.Add("Maidstone");
        medium.Add("Canterbury");
        medium.Add("Ashford");
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnMapClick()
	{
		// Names are matched exactly, so a name that is in neither list and isn't London leaves the
		// previous settings in place before loadObjective.
		if (small.Contains(gameObject.name)) {
			PersistentScript.difficulty = "easy";
			PersistentScript.size = 50;
			PersistentScript.guardAmount = 30;
			PersistentScript.reward = 300;
		}

		if (medium.Contains(gameObject.name)) {
			PersistentScript.difficulty = "medium";
			PersistentScript.size = 75;
			PersistentScript.guardAmount = 40;
			PersistentScript.reward = 500;
		}

		// Settings scale with town size: easy 50/30/300, medium 75/40/500 and hard 100/50/1000 for
		// size, guards and reward.
		if (gameObject.name == "London") {
			PersistentScript.difficulty = "hard";
			PersistentScript.size = 100;
			PersistentScript.guardAmount = 50;
			PersistentScript.reward = 1000;
		}

		GameObject.Find("MapManager").GetComponent<MapSettings>().loadObjective();
    }

}
