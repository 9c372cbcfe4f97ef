/*
 * Follows the Player and eases the camera's size toward zoom, which PlayerScript sets.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
	public float zoom = 5f;
	public bool isRunning;

	GameObject player;
	Camera cam;

	void Start ()
	{
		player = GameObject.Find ("Player");
		cam = GetComponent<Camera> ();
	}

	void Update ()
	{
		transform.position = new Vector3 (player.transform.position.x, player.transform.position.y, transform.position.z);
		cam.orthographicSize = Mathf.Lerp (cam.orthographicSize, zoom, 2f * Time.deltaTime);
	}
}
