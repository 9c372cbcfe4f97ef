/*
 * Drives a guard's patrol and chase through a string mode that other scripts also set: "passive"
 * wanders the maze, "aggressive" heads for target, and any other value skips both branches. In
 * passive mode four short rays, which ignore the Guard and Player layers, find the open sides and
 * pick move. canChange stays false until DirectionChangeDelay ends, so each choice holds for
 * delay/speed seconds. Every frame the guard walks along -transform.up at speed, so turning the
 * body is what steers it, and the animator's isMoving follows whether the position changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class guardMovement : MonoBehaviour {

	public float speed;
	public float SpeedOG = 1f;
	public float collisionRange = 0.5f;
	public float rotateSpeedOG = 3.5f;
	public Vector3 target;
	public float delay = 1f;
	public GameObject lvl1;
	public int[,] layout;
	public string move;
	public string mode;
	private Vector3 moveDirection;
	public bool seeing = false;
	public bool hearing = false;
	private float rotateSpeed;
	private Vector3 currentPos;
	private bool canChange;
	private int layermask;
	public bool canTurn = false;
	private System.Random RNG;
	private string lastDirection;
	public bool doneSearching = false;
	public bool tutorial = false;
	private bool collided;

	Vector3 lastPos;
	bool isMoving = false;

	Animator animator;

	RaycastHit2D right;
	RaycastHit2D left;
	RaycastHit2D back;
	RaycastHit2D forward;

	// Use this for initialization
	void Start () {
		// Inverted mask covering every layer except Guard and Player, so the rays report only
		// walls and other obstacles.
		layermask = ~(1 << LayerMask.NameToLayer("Guard") | 1 << LayerMask.NameToLayer("Player"));
		currentPos = transform.position;
		move = "forward";
		mode = "passive";
		canChange = true;
		rotateSpeed = rotateSpeedOG;
		speed = SpeedOG;
		RNG = new System.Random();
		animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {

		if (mode == "passive") {
			if (!tutorial) {
				// Ray names don't match world axes: left probes +y, right -y, forward +x and back
				// -x, which is where each move value later sends the guard.
				left = Physics2D.Raycast(transform.position, Vector3.up, collisionRange, layermask);
				right = Physics2D.Raycast(transform.position, -Vector3.up, collisionRange, layermask);
			}
			else {
				// Default hits count as open, so tutorial guards only bounce back and forth along
				// the x axis.
				left = new RaycastHit2D();
				right = new RaycastHit2D();
			}

			forward = Physics2D.Raycast(transform.position, Vector3.right, collisionRange, layermask);
			back = Physics2D.Raycast(transform.position, -Vector3.right, collisionRange, layermask);

			Debug.DrawLine(transform.position, forward.point, Color.green);
			Debug.DrawLine(transform.position, back.point, Color.blue);

			// Only the forward side is open, as in a corridor, so the guard keeps going forward.
			if (!forward && back && right && left && !tutorial) {
				move = "forward";
			}
			else if(!tutorial) {
				Debug.DrawLine(transform.position, forward.point, Color.green);
				Debug.DrawLine(transform.position, back.point, Color.magenta);
				Debug.DrawLine(transform.position, right.point, Color.red);
				Debug.DrawLine(transform.position, left.point, Color.blue);

				if (!right && left && forward && back && canChange && !tutorial) {
					Debug.DrawLine(transform.position, right.point, Color.red);
					// Turning right just after moving left reverses the guard, so it rotates fast;
					// DirectionChangeDelay restores rotateSpeedOG.
					if (lastDirection == "left") {
						rotateSpeed = 20;
					}
					canChange = false;
					move = "right";
					StartCoroutine (DirectionChangeDelay ());
				}

				else if (!left && right && forward && back && canChange && !tutorial) {
					Debug.DrawLine(transform.position, left.point, Color.blue);
					canChange = false;
					if (lastDirection == "right") {
						rotateSpeed = 20;
					}
					move = "left";
					StartCoroutine (DirectionChangeDelay ());
				}

				else if (!forward && back && right && left && canChange) {
					canChange = false;
					if (lastDirection == "back") {
						rotateSpeed = 20;
					}
					move = "forward";
					Debug.Log ("forward");
					StartCoroutine (DirectionChangeDelay());
				}

				else if (!back && forward && right && left && canChange) {
					canChange = false;
					if (lastDirection == "forward") {
						rotateSpeed = 20;
					}
					move = "back";
					Debug.Log ("back");
					StartCoroutine (DirectionChangeDelay());
				}


				else if (!left && (!forward || !back) || (!right && (!back || !forward)) || (!right && !left && (move == "forward" || move == "back")) || (!forward && !back && (move == "left" || move == "right"))) {
					if (canChange && !tutorial) {
						canChange = false;
						double choiceThreshold = RNG.NextDouble();
						if (choiceThreshold <= 0.75) {
							if (move == "forward" && !forward) {
								move = "forward";
							}
							else if (move == "back" && !back) {
								move = "back";
							}
							else if (move == "left" && !left) {
								move = "left";
							} 
							else if (move == "right" && !right) {
								move = "right";
							}
							else {
								string randMove = randDirection(left, right, forward, back);
								if (randMove != string.Empty) {
									move = randMove;
								}
							}
						}
						else {
							string randMove = randDirection(left, right, forward, back);
							if (randMove != string.Empty) {
								move = randMove;
							}
						}
						StartCoroutine(DirectionChangeDelay());
					}
				}
			}

			else if (tutorial) {
				rotateSpeed = 20;
				// Hitting a wall at one end sends the guard back the other way along x.
				if (back) {
					move = "forward";
				}
				if (forward) {
					move = "back";
				}
			}

			if (GetComponent<Rigidbody2D>().IsSleeping()) {
				randDirection(left, right, forward, back);
			}
		}

		else if (mode == "aggressive") {
			transform.gameObject.GetChild("exclamationmark").SetActive(true);
			
			rotateSpeed = 20;
			GameObject player = GameObject.Find("Player");
			// The target follows the player while he is seen unhidden or heard, or when it is
			// unset (Vector3.zero marks no target); otherwise the guard heads for the last known
			// spot.
			if ((seeing && (!player.GetComponent<PlayerScript>().isHidden)) || hearing || target == Vector3.zero) {
				target = GameObject.Find("Player").transform.position;
			}
			if (target != Vector3.zero) {
				Vector3 dir = (target - transform.position).normalized;

				if (transform.position != target) {
					float angle1 = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
					transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
					if (seeing || hearing || collided || canTurn) {
						// speed is 0 while touching the player, so the 3.5 fallback keeps the
						// guard turning toward him.
						float turnSpeed = rotateSpeed * speed;
						if (turnSpeed == 0) {
							turnSpeed = 3.5f;
						}
						transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(0, 0, angle1+90), turnSpeed * Time.deltaTime);
					}
				}
			}
		}

		if (mode == "passive") {
			if (move == "forward") {
				moveDirection = Vector3.up;
			}
			else if (move == "right") {
				moveDirection = Vector3.right;
			}
			else if (move == "left") {
				moveDirection = Vector3.left;
			}
			else if (move == "back") {
				moveDirection = Vector3.down;
			}
			// Example: move "forward" sets up, giving angle 90; rotated 90 degrees, -transform.up
			// points along +x, the side the forward ray probes.
			float angle = Mathf.Atan2(moveDirection.y, moveDirection.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle), rotateSpeed*speed * Time.deltaTime);
		}

		// Moves along -transform.up; Rigidbody2D velocity is a Vector2, so the z value is dropped.
		transform.GetComponent<Rigidbody2D>().velocity = new Vector3(-transform.up.x * speed, -transform.up.y * speed, transform.position.z);

		Vector3 posNow = transform.position;

		if (posNow != lastPos) {
			isMoving = true;
		}
		else {
			isMoving = false;
		}
		
		lastPos = posNow;

		if(isMoving) {
			animator.SetBool("isMoving", true);
		}
		else {
			animator.SetBool("isMoving", false);
		}

	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		// Touching the player stops the guard and, through collided, lets it turn toward him in
		// aggressive mode; OnCollisionExit2D restores SpeedOG.
		if (collision.collider.tag == "Player") {
			speed = 0;
			mode = "aggressive";
			collided = true;
		}
	}

	void OnCollisionExit2D(Collision2D collision)
	{
		if (collision.collider.tag == "Player") {
			speed = SpeedOG;
		}
	}

	/// <summary>
	/// Draws r in [0,1) and tries right (r &lt;= 0.25), left (&lt;= 0.5), forward (&lt;= 0.75),
	/// then back; a side is taken only if its ray is clear and it doesn't reverse lastDirection. A
	/// blocked earlier option falls through, e.g. r = 0.2 with right blocked tests left next.
	/// Returns an empty string when nothing fits.
	/// </summary>
	string randDirection(RaycastHit2D left, RaycastHit2D right, RaycastHit2D forward, RaycastHit2D back)
	{
		double randMove = RNG.NextDouble();
		if (randMove <= 0.25 && !right && lastDirection!="left") {
			return "right";
		}
		else if (randMove <= 0.5 && !left && lastDirection!="right") {
			return "left";
		}
		else if (randMove <= 0.75 && !forward && lastDirection!="back") {
			return "forward";
		}
		else if (!back && lastDirection!="forward") {
			return "back";
		}
		return string.Empty;
	}

	/// <summary>
	/// Ends a direction choice: with delay 1 and speed 1 the guard waits 1 s, then lastDirection
	/// records the move and canChange allows the next one.
	/// </summary>
	IEnumerator DirectionChangeDelay()
    {
        yield return new WaitForSeconds(delay/speed);
        rotateSpeed = rotateSpeedOG;
		lastDirection = move;
		canChange = true;
    }

	/// <summary>
	/// Started by lightScript when the guard loses sight; after 5 s it returns to passive unless
	/// seeing or hearing has come back.
	/// </summary>
	public IEnumerator AggroDelay () 
    {
        yield return new WaitForSeconds(5f);
        if (!seeing && !hearing) {
        	mode = "passive";
        	doneSearching = true;
        	collided = false;
        	transform.gameObject.GetChild("exclamationmark").SetActive(false);
        }
    }
}
