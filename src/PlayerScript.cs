/*
 * Runs the player for one level: reads upgrade flags from PersistentScript once in Start, then
 * each Update turns the virtual joystick into Rigidbody2D velocity, rotation, sound circles and a
 * hidden or visible look. Trigger callbacks remember the chest, door or guard the player overlaps,
 * and doAction, reached through the timed action button, spends those references on loot,
 * pickpocketing or unlocking. A long hold opens a slowed action menu whose smoke bomb and crossbow
 * buttons call smokeBomb and useCrossbow. Guard contact costs health on a 3 second cooldown, and
 * at zero health the game records the death and loads the end scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Globalization;

public class PlayerScript : MonoBehaviour
{

	public float speed = 1f;
	public float turnSpeed = 5f;

	private Vector3 _origPos;

	public float opacityLevel;
	/// <summary>
	/// Counts down from 3 seconds while isDamaged is set; guards can't hurt the player again until
	/// it reaches zero.
	/// </summary>
	float damageTimer = 3f;
	float soundTimer;
	/// <summary>
	/// Seconds of turning movement between two sound circles.
	/// </summary>
	float soundLimit = 0.3f;
	float soundBubbleScale = 1f;
	/// <summary>
	/// Measures how long runActionTimer stays on, which separates a tap from a hold.
	/// </summary>
	float actionTimer;
	float smokeBombTimer;


	public bool isHidden = false;
	public bool hasKey = false;
	public bool isMoving;
	public bool sprinting = false;
	public bool canShoot = false;
	public bool actionMenuOpen = false;
	public bool hasShot = false;
	bool isDamaged = false;
	bool makeSound = false;
	bool runActionTimer = false;
	bool usedSmokeBomb = false;
	/// <summary>
	/// True for one second after faceTarget, while the player turns toward shootTarget instead of
	/// toward its own motion.
	/// </summary>
	bool face;
	bool inHay = false;
	bool inSmokebomb = false;

	int smokeDuration;
	/// <summary>
	/// Compared with Random.Range(0, 10), which returns 0 to 9, so the key chance is (keyChance +
	/// 1) in 10: 2 gives 3 in 10, below 0 never, 9 or more always.
	/// </summary>
	public int keyChance;
	public int health;
	public int smokeBombs;
	public int ammo;
	public int money;

	GameObject chest;
	GameObject door;
	GameObject soundCircle;
	GameObject lootText;
	GameObject smokeBombButton;
	GameObject crossbowButton;
	GameObject buttonAction;
	GameObject keyIcon;
	public GameObject targetGuard;

	CameraScript camera;

	Vector3 lastPos;
	Vector3 shootTarget;

	Animator animator;

	// Use this for initialization
	void Start ()
	{
		camera = GameObject.Find ("Main Camera").GetComponent<CameraScript> ();

		smokeBombButton = GameObject.Find ("smokeBomb");
		crossbowButton = GameObject.Find ("crossbow");
		buttonAction = GameObject.Find ("actionButton");
		keyIcon = GameObject.FindGameObjectWithTag ("key");

		smokeBombButton.SetActive (false);
		crossbowButton.SetActive (false);

		animator = GetComponent<Animator> ();
		lootText = GameObject.Find ("lootText");

		isMoving = false;

		// Metal plates win over leather armor, so the health is 5, 4 or 3.
		if (PersistentScript.metalPlates){
			health = 5;
		}else if (PersistentScript.leatherArmor){
			health = 4;
		}else{
			health = 3;
		}

		if (PersistentScript.improvedSmokebombs){
			smokeDuration = 6;
		}else{
			smokeDuration = 3;
		}

		// Without a pouch, ammo and smokeBombs keep whatever value the component already holds.
		if (PersistentScript.ammoPouch){
			ammo = 4;
		}

		if (PersistentScript.smokePouch){
			smokeBombs = 2;
		}

	}


	void OnTriggerEnter2D(Collider2D other)
	{
		// inHay keeps isHidden on while the player walks inside concealment, since movement
		// otherwise clears it.
		if (other.gameObject.tag == "Concealment") {
			isHidden = true;
			inHay = true;
		}
		if (other.gameObject.tag == "Chest"){
			chest = other.gameObject;	
		}
		// Shows the lockpick icon over a door, at 0.3 alpha without a key and full alpha with one.
		if (other.gameObject.tag == "Door"){
			door = other.gameObject;
			GameObject.Find ("actionButton").GetComponent<Button> ().image.sprite = Resources.Load<Sprite> ("Sprites/lockpick");
			if (!hasKey){
				GameObject.Find ("actionButton").GetComponent<Button> ().image.color = new Vector4 (GameObject.Find ("actionButton").GetComponent<Button> ().image.color.r, GameObject.Find ("actionButton").GetComponent<Button> ().image.color.g, GameObject.Find ("actionButton").GetComponent<Button> ().image.color.b, 0.3f);
			}else {
				GameObject.Find ("actionButton").GetComponent<Button> ().image.color = new Vector4 (GameObject.Find ("actionButton").GetComponent<Button> ().image.color.r, GameObject.Find ("actionButton").GetComponent<Button> ().image.color.g, GameObject.Find ("actionButton").GetComponent<Button> ().image.color.b, 1f);
			}
		}
		if (other.gameObject.tag == "Guard") {
			targetGuard = other.gameObject;
		}
		if (other.gameObject.tag == "TutorialCircle") {
			soundCircle.SetActive (true);
		}
	}
	/// <summary>
	/// Runs every physics step while touching a guard; isDamaged limits the loss to one point per 3
	/// second cooldown.
	/// </summary>
	void OnCollisionStay2D(Collision2D other){
		if (other.gameObject.tag == "Guard" && !isDamaged) {
			health--;
			other.gameObject.GetComponent<Animator>().SetTrigger("guardAttack");
			isDamaged = true;
			other.gameObject.transform.position = new Vector2 (other.gameObject.transform.position.x + 0.01f, other.gameObject.transform.position.y + 0.01f);
			// The tutorial scene restarts itself. Other levels store the death and the money
			// earned before loading EndScene.
			if (health <= 0) {
				if (Application.loadedLevelName == "TestScene"){
					Application.LoadLevel ("TestScene");
				}else{
					PersistentScript.died = true;
					PersistentScript.lastEarned = money;
					Application.LoadLevel ("EndScene");
				}
			}
		}
	}
	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.tag == "Concealment") {
			isHidden = false;
			inHay = false;
		}
		if (other.gameObject.tag == "Chest"){
			chest = null;	
		}
		if (other.gameObject.tag == "Door") {
			door = null;
			GameObject.Find ("actionButton").GetComponent<Button> ().image.sprite = Resources.Load<Sprite> ("Sprites/pickpocket");
			GameObject.Find ("actionButton").GetComponent<Button> ().image.color = new Vector4 (GameObject.Find ("actionButton").GetComponent<Button> ().image.color.r, GameObject.Find ("actionButton").GetComponent<Button> ().image.color.g, GameObject.Find ("actionButton").GetComponent<Button> ().image.color.b, 1f);
		}
		if (other.gameObject.tag == "Guard"){
			targetGuard = null;
		}
	}

	public void sprint(){
		sprinting = true;
	}
	public void stopSprint(){
		sprinting = false;	
	}
	/// <summary>
	/// Update times how long runActionTimer stays on between two calls. Under 0.02 s does nothing,
	/// 0.02 to 0.5 s runs doAction on the second call, and a hold that reaches 0.5 s opens the
	/// action menu.
	/// </summary>
	public void actionButton(){
		
		// Starting a new timing while the menu is open closes the menu first.
		if (actionMenuOpen && !runActionTimer){
			closeActionMenu ();
		}
		if (runActionTimer){
			runActionTimer = false;
		}else{
			runActionTimer = true;
		}
	}

	/// <summary>
	/// The three branches are independent, so one call can loot a chest, pickpocket a guard and
	/// unlock a door if all are in range.
	/// </summary>
	public void doAction(){
		
		if (chest && !chest.GetComponent<chestScript> ().wasOpened) {
			decimal chestLoot = 300m;
			money += 300;
			if (Application.loadedLevelName == "TestScene"){
				StartCoroutine (showText ("£ " + chestLoot.ToString() + " + 1 bullet"));
				ammo++;
			}else{
				StartCoroutine (showText ("£ " + chestLoot.ToString()));
			}
			Sprite newSprite = Resources.Load<Sprite> ("Sprites/chest_open");
			chest.GetComponent<SpriteRenderer> ().sprite = newSprite;
			chest.GetComponent<chestScript> ().wasOpened = true;
		}
		// Only passive guards that haven't been robbed pay 20 and can drop a key.
		if (targetGuard && !targetGuard.GetComponent<guardBehaviour>().wasPickpocketed && targetGuard.GetComponent<guardMovement>().mode == "passive") {
			animator.SetTrigger ("Pickpocket");
			GetComponent<PlayerAudio> ().playPickpocket ();
			money += 20;
			decimal pickpocketLoot = 20m;
			bool foundKey = false;
			// No second key is rolled while one is held.
			if (Random.Range (0, 10) <= keyChance && !hasKey) {
				hasKey = true;
				targetGuard.GetComponent<guardBehaviour> ().wasPickpocketed = true;
				keyIcon.GetComponent<Image> ().color = new Vector4 (keyIcon.GetComponent<Image> ().color.r, keyIcon.GetComponent<Image> ().color.g, keyIcon.GetComponent<Image> ().color.b, 1f);
					foundKey = true;
			}
			// Marks the guard as robbed whether or not a key dropped, so each guard pays once.
			targetGuard.GetComponent<guardBehaviour> ().wasPickpocketed = true;
			if (foundKey) {
				StartCoroutine (showText ("£ " + pickpocketLoot.ToString() + " + Key"));		
			} else {
				StartCoroutine (showText ("£ " + pickpocketLoot.ToString()));	
			}
		}
		// Unlocking hides the door and clears the reference, because a deactivated door never
		// sends OnTriggerExit2D to reset the button.
		if (door && hasKey) {
			animator.SetTrigger ("unlock");
			door.SetActive (false);
			door = null;
			GameObject.Find ("actionButton").GetComponent<Button> ().image.sprite = Resources.Load<Sprite> ("Sprites/pickpocket");
			GameObject.Find ("actionButton").GetComponent<Button> ().image.color = new Vector4 (GameObject.Find ("actionButton").GetComponent<Button> ().image.color.r, GameObject.Find ("actionButton").GetComponent<Button> ().image.color.g, GameObject.Find ("actionButton").GetComponent<Button> ().image.color.b, 1f);
		}

	}
	void openActionMenu(){
		actionMenuOpen = true;
		smokeBombButton.SetActive (true);
		crossbowButton.SetActive (true);
		// Empty tools stay visible but are dimmed to 0.3 alpha.
		if (ammo <= 0) {
			crossbowButton.GetComponent<Image> ().color = new Vector4(crossbowButton.GetComponent<Image> ().color.r,crossbowButton.GetComponent<Image> ().color.g, crossbowButton.GetComponent<Image> ().color.b, 0.3f);
		} else {
			crossbowButton.GetComponent<Image> ().color = new Vector4(crossbowButton.GetComponent<Image> ().color.r,crossbowButton.GetComponent<Image> ().color.g, crossbowButton.GetComponent<Image> ().color.b, 1f);
		}
		if (smokeBombs <= 0){
			smokeBombButton.GetComponent<Image> ().color = new Vector4(smokeBombButton.GetComponent<Image> ().color.r,smokeBombButton.GetComponent<Image> ().color.g, smokeBombButton.GetComponent<Image> ().color.b, 0.3f);
		}
		// Game time runs at a tenth of normal speed while the menu is open, and every
		// Time.deltaTime timer here slows with it.
		Time.timeScale = 0.1f;
		buttonAction.GetComponent<Button> ().image.sprite = Resources.Load<Sprite> ("Sprites/close_2x");
		GameObject.Find ("ammo").GetComponent<Text> ().text = ammo.ToString ();
		GameObject.Find ("bombs").GetComponent<Text> ().text = smokeBombs.ToString ();
	}
	public void closeActionMenu(){
		actionMenuOpen = false;
		smokeBombButton.SetActive (false);
		crossbowButton.SetActive (false);
		Time.timeScale = 1f;
		// Removes the target markers that useCrossbow spawned.
		foreach (GameObject target in GameObject.FindGameObjectsWithTag("target")){
			Destroy (target);
		}
		buttonAction.GetComponent<Button> ().image.sprite = Resources.Load<Sprite> ("Sprites/pickpocket_2x");
	}
	void checkGuards(GameObject[] list){
		foreach (GameObject item in list){
			if (sprinting){
				makeSound = true;
			}
		}
	}

	/// <summary>
	/// Only guards within 3 units, measured by guardBehaviour.playerDistance, lose collision with
	/// the player, turn passive and stop hearing. Update restores collision and hearing for every
	/// guard after smokeDuration.
	/// </summary>
	public void smokeBomb(){
		if (smokeBombs >= 1) {
			usedSmokeBomb = true;
			GameObject[] list = GameObject.FindGameObjectsWithTag ("Guard");
			foreach (GameObject item in list)
			{
				if (item.GetComponent<guardBehaviour>().playerDistance <= 3)
				{
					Physics2D.IgnoreCollision(item.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>(), true);
					item.GetComponent<guardMovement>().mode = "passive";
					item.GetComponent<guardBehaviour> ().canHear = false;
				}
			}
			Instantiate (Resources.Load ("Prefabs/smokebomb"), transform.position, Quaternion.identity);
			isHidden = true;
			inSmokebomb = true;
			smokeBombs--;
			closeActionMenu ();
		}
	}
	/// <summary>
	/// Puts a target marker on each guard that can see the player and sets canShoot. No ammo is
	/// spent here.
	/// </summary>
	public void useCrossbow(){
		if (ammo >= 1) {
			foreach (GameObject target in GameObject.FindGameObjectsWithTag("target")){
				Destroy (target);
			}
			canShoot = true;
			GameObject[] guards = GameObject.FindGameObjectsWithTag ("Guard");
			foreach (GameObject guard in guards) {
				if (guard.GetComponent<guardBehaviour>().canSee){
					Instantiate (Resources.Load ("Prefabs/target"), guard.transform.position, Quaternion.identity);
				}
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (usedSmokeBomb) {
			smokeBombTimer += Time.deltaTime;
		}
		// The smoke ends after 3 seconds, or 6 with improved smoke bombs, counted in scaled game
		// time.
		if (smokeBombTimer >= smokeDuration) {
			usedSmokeBomb = false;
			if (!inHay) {
				isHidden = false;
			}
			smokeBombTimer = 0f;
			GameObject[] list = GameObject.FindGameObjectsWithTag ("Guard");
			foreach (GameObject item in list)
			{
				Physics2D.IgnoreCollision(item.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>(), false);
				item.GetComponent<guardBehaviour> ().canHear = true;
				inSmokebomb = false;
			}
		}
		if (isDamaged) {
			damageTimer -= Time.deltaTime;	
		}
		// Ends the damage cooldown and rearms it to 3 seconds.
		if (damageTimer <= 0) {
			isDamaged =false;
			damageTimer = 3f;
		}

		// Sprinting sets the speed to 3.5 with boots or 2.5 without, and the camera zoom to 7.
		// Walking sets 2 with muffled boots or 1 without, and zoom 5.
		if (sprinting) {
			if (PersistentScript.boots)
			{
				speed = 3.5f;
			}
			else
			{
				speed = 2.5f;	
			}
			camera.zoom = 7f;
			if (!camera.isRunning){
				camera.isRunning = true;
			}
		} else {
			if (PersistentScript.muffledBoots)
			{
				speed = 2f;
			}
			else
			{
				speed = 1f;
			}
			camera.zoom = 5f;
			if (camera.isRunning){
				camera.isRunning = false;
			}
		}
		// The action fires only on release, once the timer holds at least 0.02 s. A shorter press,
		// or a hold that opened the menu, resets the timer without acting.
		if (runActionTimer) {
			actionTimer += Time.deltaTime;
		} else if (actionTimer >= 0.02f && !actionMenuOpen) {
			actionTimer = 0f;
			doAction ();
		} else {
			actionTimer = 0;
		}
		if (actionTimer >= 0.5f) {
			actionTimer = 0;
			openActionMenu ();
		}
		// Hud Cash

		GameObject.Find ("cash").GetComponent<Text> ().text = string.Format (new CultureInfo ("en-GB"), "{0:c}", money);

		// Movement

		var direction = new Vector3 (VirtualJoystickRegion.VJRnormals.x,
			VirtualJoystickRegion.VJRnormals.y, 0);

		// This first value of isMoving comes from the joystick only, and the position check below
		// overrides it.
		if (direction == Vector3.zero) {
			animator.SetTrigger ("stopMoving");
			isMoving = false;
		} else {
			isMoving = true;
		}

		// enact movement
		transform.GetComponent<Rigidbody2D> ().velocity = new Vector3 (direction.x * speed, direction.y * speed, direction.z);

		// Any change in position, including being pushed, counts as moving and clears hiding
		// unless the player is in hay or smoke.
		Vector3 posNow = transform.position;

		if (posNow != lastPos) {
			isMoving = true;
		} else {
			isMoving = false;
		}
		lastPos = posNow;

		if (isMoving) {
			animator.SetBool ("isWalking", true);
			if (!inHay && !inSmokebomb) {
				isHidden = false;
			}
		} else {
			animator.SetBool ("isWalking", false);
		}
		// Turns toward the shot direction at a fixed rate of 20 per second, faster than normal
		// turning.
		if (face) {
			var angle = Mathf.Atan2 (shootTarget.y, shootTarget.x) * Mathf.Rad2Deg;
			transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (0, 0, angle), 20f * Time.deltaTime);
		}
		Vector3 motion = gameObject.transform.position - _origPos;
		// The sound timer only advances while the player moves and turns toward its motion, so
		// standing still or aiming makes no sound.
		if (motion != Vector3.zero && isMoving && !face) {
			var angle = Mathf.Atan2 (motion.y, motion.x) * Mathf.Rad2Deg;
			transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (0, 0, angle), turnSpeed * Time.deltaTime);
			soundTimer += Time.deltaTime;
		}
		_origPos = transform.position;

		// Make Sound

		if (soundTimer >= soundLimit) {
			// Every 0.3 s of such movement the old circle is killed and a new one spawns at zero
			// scale on the player, with a target size of 3 when sprinting and 1 when walking.
			GameObject[] list = GameObject.FindGameObjectsWithTag ("Guard");
			checkGuards(list);
			soundTimer = 0f;
				if (soundCircle){
				soundCircle.GetComponent<soundCircleScript> ().kill();
				}
				if (sprinting) {
						soundBubbleScale = 3f;
				} else {
						soundBubbleScale = 1f;
				}

				soundCircle = (GameObject)Instantiate (Resources.Load ("Prefabs/soundCircle"));
					soundCircle.transform.localScale = Vector3.zero;
					makeSound = true;
					soundCircle.transform.position = new Vector2 (transform.position.x, transform.position.y);
		}
		if (makeSound) {
			// The circle grows by target/3 per second and loses 1 alpha per second, so either size
			// needs 3 seconds to reach full scale.
			soundCircle.transform.localScale += Vector3.one * Time.deltaTime * (soundBubbleScale / 3f);
			Color soundColor = soundCircle.GetComponent<SpriteRenderer> ().color;
			soundColor.a -= Time.deltaTime;
			soundCircle.GetComponent<SpriteRenderer> ().color = soundColor;
			if (soundCircle.transform.localScale.x >= soundBubbleScale) {
				makeSound = false;
				soundCircle.GetComponent<SpriteRenderer> ().color = soundColor;
			}
		}

		// With camouflage, every frame spent standing still starts a coroutine that hides the
		// player 3 seconds later.
		if (!isMoving && PersistentScript.camouflage) {
				StartCoroutine (hidden ());
				}
				// Hidden players are drawn at half alpha on the sprite's material.
				if (isHidden) {
						Color hiddenColor = this.gameObject.GetComponent<SpriteRenderer> ().material.color;
						hiddenColor.a = 0.5f;
						this.gameObject.GetComponent<SpriteRenderer> ().material.color = hiddenColor;
				} else {
						Color visibleColor = this.gameObject.GetComponent<SpriteRenderer> ().material.color;
						visibleColor.a = 1f;
						this.gameObject.GetComponent<SpriteRenderer> ().material.color = visibleColor;
				}
	}
	// crossbow Methods

	public void faceTarget(GameObject target){
		// Stores only a normalized direction, so the player keeps turning toward where the target
		// was when this was called.
		StartCoroutine (targetCD ());
		shootTarget = (target.transform.position - transform.position).normalized;
	}

	// Method to show loot notification

	IEnumerator showText(string text){
		// Shows the loot message for 2 seconds. Overlapping calls share one text object, and the
		// first to finish hides it.
		lootText.SetActive (true);
		lootText.GetComponent<Text> ().text = text;
		yield return new WaitForSeconds (2);
		lootText.SetActive (false);
	}

	/// <summary>
	/// Ends aiming after 1 second: clears hasShot and face, then plays the holster animation.
	/// </summary>
	IEnumerator targetCD(){
		face = true;
		yield return new WaitForSeconds (1f);
		hasShot = false;
		face = false;
		animator.SetTrigger ("Holster");
	}
	/// <summary>
	/// The 3 second wait runs in scaled time, so it lasts longer while the action menu slows the
	/// game.
	/// </summary>
	IEnumerator hidden(){
		yield return new WaitForSeconds (3);
		isHidden = true;
	}


}
