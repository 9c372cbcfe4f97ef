using UnityEngine;

public class lightScript : MonoBehaviour {
	guardMovement movement;
	PlayerScript player;

	// Use this for initialization
	void Start () {
		movement = transform.parent.GetComponent<guardMovement>();
	}
	
	// Update is called once per frame
	void Update () {
		// While the light holds a Player who isn't hidden, the guard sees him and turns aggressive.
		// Losing him starts AggroDelay, which calms the guard 5 s later unless it sees or hears
		// him again.
		if (player && !player.isHidden) {
			movement.seeing = true;
			movement.mode = "aggressive";
		}
		else if (movement.seeing) {
			movement.seeing = false;
			movement.StartCoroutine(movement.AggroDelay());
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			player = other.GetComponent<PlayerScript>();
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.tag == "Player") {
			player = null;
		}
	}

	// The light going off loses the Player too.
	void OnDisable () {
		player = null;
		Update();
	}
}
