using UnityEngine;
using UnityEngine.UI;

public class lootTextScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public string fillText(decimal money, string item) {
		return money.ToString() + " + " + item;
	}
}
