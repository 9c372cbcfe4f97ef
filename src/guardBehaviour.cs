/*
 * Each frame, two rays cast from the guard toward the player decide its light, pickpocket contact,
 * hearing, chase target and whether it can be shot. The results go into the sibling guardMovement
 * fields (mode, hearing, target, canTurn) and into guardSeeking's search flag. Start sets the
 * hearing ranges from PersistentScript upgrades. Clicking a visible guard starts a shot that
 * removes the guard half a second later.
 */
using UnityEngine;

public class guardBehaviour : MonoBehaviour {
	public LayerMask collisionLayer;
	LayerMask layer;
	private guardMovement movement;
	public float playerDistance;
	public bool pickpocketable = false;
	public bool wasPickpocketed = false;
	public bool baseContact = false;
	PlayerScript playerScript;
	private float soundTriggerDistance;
	private float gunsoundDistance;
	private float gunCooldown;

	public bool canSee;

	bool wasShot;

	GameObject player;

	public bool canHear = true;

	// Use this for initialization
	void Start () {
		// Mask holding only the Player layer bit, so the first ray passes through walls and
		// measures the straight-line distance to the player.
		layer = 1 << LayerMask.NameToLayer("Player");
		movement = GetComponent<guardMovement>();
		player = GameObject.FindGameObjectWithTag("Player");
		playerScript = player.GetComponent<PlayerScript>();
        wasPickpocketed = false;

        // Sprinting is heard within 2 units, or within 1 with ninjaTabi.
        if (PersistentScript.ninjaTabi) {
        	soundTriggerDistance = 1f;
        }
        else {
        	soundTriggerDistance = 2f;
        }

        // A shot alerts guards within 7 units, or within 3 with the silencer.
        if (PersistentScript.silencer) {
        	gunsoundDistance = 3f;
        }
        else {
        	gunsoundDistance = 7f;
        }
	}
	
	// Update is called once per frame
	void Update () {
		//Check if player is close enough to be seen
		Vector3 dir = (GameObject.Find("Player").transform.position - transform.position).normalized;
		RaycastHit2D hit = Physics2D.Raycast(transform.position, dir , Mathf.Infinity, layer);
		RaycastHit2D hit2 = Physics2D.Raycast(transform.position, dir, Mathf.Infinity, collisionLayer);

		if (hit) {
			Debug.DrawLine(transform.position, hit.point, Color.gray);
			playerDistance = hit.distance;

			if (hit.distance <= 7f) {
				transform.gameObject.GetChild("2DLight").SetActive(true);
			}
			else {
				transform.gameObject.GetChild("2DLight").SetActive(false);
			}

            // Contact needs the player within 1 unit of a passive guard that hasn't been robbed
            // yet; any other case clears both flags.
            if (playerDistance <= 1f && movement.mode == "passive" && !wasPickpocketed) {
            	pickpocketable = true;
            	baseContact = true;
            }
            else {
            	baseContact = false;
            	pickpocketable = false;
            }

            if (hit.distance <= gunsoundDistance && playerScript.hasShot) {
            	GetComponent<guardSeeking>().search = true;
            }
        }

        if (hit2 && canHear) {
        	// This ray stops at the first collisionLayer object, so the player is heard only when
        	// nothing lies between them.
        	if (hit2.collider.tag == "Player" && playerScript.sprinting && hit2.distance <= soundTriggerDistance && playerScript.isMoving) {
        		movement.hearing = true;
        		movement.mode = "aggressive";
        		transform.gameObject.GetChild("exclamationmark").SetActive(true);
        		if (movement.tutorial) {
        			movement.speed = 1f;
        		}
        	}
        	else {
        		movement.hearing = false;
        	}
        }

        if (hit2 && movement.mode == "aggressive") {
        	movement.canTurn = true;
        	movement.target = player.transform.position;
        }
        else {
        	movement.canTurn = false;
        }

        // canSee, checked by OnMouseDown, is false when the first thing on the ray is on
        // ShadowLayer.
        if (hit2) {
        	if (hit2.collider.gameObject.layer == LayerMask.NameToLayer("ShadowLayer")) {
        		canSee = false;
        	}
        	else {
        		canSee = true;
        	}

        }

        // Runs once the 0.5 s set in OnMouseDown has passed; destroying the guard ends these
        // checks.
        if (Time.time > gunCooldown && wasShot) {
        	player.GetComponent<PlayerAudio>().playShoot();
        	playerScript.ammo -= 1;
			playerScript.canShoot = false;
	        Destroy (this.gameObject); 
        }
	}

	void OnMouseDown()
	{
		// Setting hasShot also makes guards within their gunsoundDistance start searching in their
		// own Update.
		if (playerScript.canShoot && canSee) {
			playerScript.hasShot = true;
			playerScript.faceTarget(gameObject);
			player.GetComponent<Animator>().SetTrigger("Shoot");

			playerScript.closeActionMenu();

			float delay = 0.5f;

			gunCooldown = Time.time + delay;
			wasShot = true;
        }
    }
}
