/*
 * Draws the player's current health as a row of fgImage icons near the top left of the screen,
 * re-finding the player if the reference is lost.
 */
using UnityEngine;
using UnityEngine.UI;

public class healthScript : MonoBehaviour {
	PlayerScript player;
	int curHealth;
	int maxHealth;

	public Texture2D fgImage;

	public float healthBarLength;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		healthBarLength = Screen.width / 3;
		maxHealth = player.health;
	}
	
	// Update is called once per frame
	void Update () {
		if (player != null) {
			curHealth = player.health;
		}
		else {
			player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		}
	}

    void OnGUI()
    {
    	GUI.BeginGroup(new Rect(Screen.width * 0.05f, Screen.height * 0.1f, healthBarLength, fgImage.height));

    	for (int i = 0; i < curHealth; i++) {
    		// Icons overlap by 10 pixels: with a 32-pixel image they start at x 0, 22 and 44,
    		// clipped to the group's third-of-screen width.
    		GUI.DrawTexture(new Rect((fgImage.width - 10) * i, 0, fgImage.width, fgImage.height), fgImage);
    	}

		GUI.EndGroup();
	}
}
