/*
 * Builds the level from PersistentScript.size and guardAmount. layout holds 1 for a wall and 0 for
 * floor: walls stand on the border and on every cell whose two coordinates are even, so all floor is
 * joined. Cell (x, y) stands at world (x, y), and every floor cell gets a node for guardSeeking.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level1 : MonoBehaviour
{
	public int[,] layout;

	void Start ()
	{
		int size = PersistentScript.size;
		layout = new int[size, size];
		List<Vector3> free = new List<Vector3> ();
		for (int x = 0; x < size; x++) {
			for (int y = 0; y < size; y++) {
				bool wall = x == 0 || y == 0 || x == size - 1 || y == size - 1 || (x % 2 == 0 && y % 2 == 0);
				layout[x, y] = wall ? 1 : 0;
				Instantiate (Resources.Load (wall ? "Prefabs/wall" : "Prefabs/node"), new Vector3 (x, y), Quaternion.identity);
				if (!wall) {
					free.Add (new Vector3 (x, y));
				}
			}
		}
		Vector3 start = new Vector3 (1, 1);
		GameObject.Find ("Player").transform.position = start;
		free.Remove (start);

		// The finish takes the floor cell farthest from the player; the rest are random free cells.
		free.Sort ((a, b) => Vector3.Distance (a, start).CompareTo (Vector3.Distance (b, start)));
		place ("Prefabs/finish", free, free.Count - 1);
		for (int i = 0; i < size / 10; i++) {
			place ("Prefabs/chest", free, Random.Range (0, free.Count));
			place ("Prefabs/hay", free, Random.Range (0, free.Count));
			place ("Prefabs/door", free, Random.Range (0, free.Count));
		}
		// Guards keep away from the player's start.
		free.RemoveAll (cell => Vector3.Distance (cell, start) < 5f);
		for (int i = 0; i < PersistentScript.guardAmount && free.Count > 0; i++) {
			place ("Prefabs/guard", free, Random.Range (0, free.Count));
		}
	}

	void place (string prefab, List<Vector3> free, int index)
	{
		Instantiate (Resources.Load (prefab), free[index], Quaternion.identity);
		free.RemoveAt (index);
	}
}
