/*
 * Grid node that adds itself to the GameManager's pathFinding list on Start and holds the scores
 * and state that guardSeeking writes.
 */
using UnityEngine;

public class nodeProps : MonoBehaviour {

	public enum NodeState 
	{
		Untested,
		Open,
		Closed
	}

	public NodeState State {get;set;}
	
	public bool walkable;
	public float gScore;
	public float hScore;
	public float fScore;
	public nodeProps parent;
	nodeProps target;
	pathFinding manager;
	
	// Use this for initialization
	void Start () {
		manager = GameObject.Find("GameManager").GetComponent<pathFinding>();
		State = NodeState.Untested;
		// pathFinding creates the list in Awake, which runs before this.
		manager.nodes.Add(this);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
