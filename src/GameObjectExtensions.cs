/*
 * GetChild finds a child of a GameObject by name, active or not.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static GameObject GetChild(this GameObject parent, string name)
	{
		return parent.transform.Find (name).gameObject;
	}
}
