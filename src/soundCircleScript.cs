/*
 * The circle PlayerScript spawns as the player makes noise; the next one kills it.
 */
using UnityEngine;

public class soundCircleScript : MonoBehaviour
{
	public void kill()
	{
		Destroy (gameObject);
	}
}
