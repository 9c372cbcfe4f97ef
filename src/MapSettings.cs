/*
 * Starts the level that mapClick has just set up in PersistentScript.
 */
using UnityEngine;

public class MapSettings : MonoBehaviour
{
	public void loadObjective()
	{
		Application.LoadLevel ("LevelGen");
	}
}
