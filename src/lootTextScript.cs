using UnityEngine;
using UnityEngine.UI;

public class lootTextScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public string fillText(decimal m, string i) {
		string final;
		final = m.ToString() + " + " + i;
		return final;
	}
}
