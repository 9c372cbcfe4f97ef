/*
 * Sends a guard toward where the player stood when a shot was heard, walking a path across the
 * grid nodes shared through the GameManager's pathFinding list. Once guardBehaviour sets search,
 * Update calls startSearching to score every node against the guard's and player's rounded
 * positions, then startPath to build the route. The guard then follows the route until it ends,
 * grows too long, or the guard turns aggressive. Finishing the route returns the guard to passive
 * and clears the player's hasShot.
 */
using System.Collections.Generic;
using UnityEngine;

public class guardSeeking : MonoBehaviour {
	PlayerScript player;
    Level1 level;
    pathFinding manager;
    Vector3 currentPos;
    Vector3 targetPos;
    public nodeProps start;
    List<nodeProps> localNodes;
    List<nodeProps> openNodes;
    List<nodeProps> path;
    nodeProps currentNode;
    public bool search;
    bool mapped = false;
    Vector3 currentPoint;
    int listMax;
    int curIndex = 1;

    // Use this for initialization
    void Start () {
    	manager = GameObject.Find("GameManager").GetComponent<pathFinding>();
        player = GameObject.Find("Player").GetComponent<PlayerScript>();
        openNodes = new List<nodeProps>();
    }
	
	// Update is called once per frame
	void Update () {
		if (search) {
            // guardMovement's passive and aggressive branches are skipped while mode is
            // "searching", so the movement happens here.
            GetComponent<guardMovement>().mode = "searching";
			startSearching();

			if (manager.target != null) {
				startPath();
			}
			search = false;
		}
		if (mapped) {
			Vector3 nextPoint = startMoving();

			Vector3 dir = (nextPoint - transform.position).normalized;
			float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			// Travels at 2 units per second toward the current waypoint, turning with the same
			// angle+90 offset as the aggressive chase.
			transform.position = Vector3.MoveTowards(transform.position, nextPoint, 2 * Time.deltaTime);
			transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(0, 0, angle+90), 3.5f * Time.deltaTime);
		} 

		if (GetComponent<guardMovement>().mode == "aggressive") {
			mapped = false;
		}
	}

	void startSearching () {
		// localNodes is the shared list itself, so the sort below reorders manager.nodes too.
		localNodes = manager.nodes;
		manager.searching = true;
		currentPos = new Vector3(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
		targetPos = new Vector3(Mathf.RoundToInt(player.gameObject.transform.position.x), Mathf.RoundToInt(player.gameObject.transform.position.y));
		start = getNode (currentPos);
		manager.target = getNode (targetPos);

		foreach (nodeProps curNode in localNodes) {
			try {
				// gScore is the Manhattan distance from the guard's node and hScore the distance
				// to the player's; when a lookup found no node, the exception is logged and the
				// scores not yet computed keep their previous values.
				curNode.gScore = Mathf.Abs((int)(start.transform.position.x - curNode.transform.position.x)) + Mathf.Abs((int)(start.transform.position.y - curNode.transform.position.y));

				curNode.hScore = Mathf.Abs((int)(manager.target.transform.position.x - curNode.transform.position.x)) + Mathf.Abs((int)(manager.target.transform.position.y - curNode.transform.position.y));
			}
			catch (System.Exception e) {
				Debug.Log(e);
			}
			curNode.fScore = Mathf.Round((curNode.gScore + curNode.hScore) * 10.0f) / 10.0f;
			curNode.State = nodeProps.NodeState.Untested;
		}
		sortListByF(localNodes);
		search = false;
	}

	void sortListByF(List<nodeProps> list)
	{
		list.Sort(delegate(nodeProps p1, nodeProps p2) {
			return p1.fScore.CompareTo(p2.fScore);
		});
	}

	void sortListByG(List<nodeProps> list)
	{
		list.Sort(delegate(nodeProps p1, nodeProps p2) {
			return p1.gScore.CompareTo(p2.gScore);
		});
	}

	void sortListByH(List<nodeProps> list) 
	{
		list.Sort(delegate(nodeProps p1, nodeProps p2) {
			return p1.hScore.CompareTo(p2.hScore);
		});
	}

	Vector3 startMoving () {
		listMax = openNodes.Count;

		// More than 100 waypoints counts as a failed search, and the guard goes passive.
		if (listMax > 100) {
			GetComponent<guardMovement>().mode = "passive";
    		player.hasShot = false;
			search = false;
			mapped = false;
		}

		if (curIndex < listMax) {
			currentPoint = openNodes[curIndex].transform.position;
		}

		// Within 0.5 units of a waypoint the next one becomes current; past the last, the search
		// ends and this script stops moving the guard.
		if (Vector3.Distance(transform.position, currentPoint) < 0.5f) {
			curIndex += 1;
			if (curIndex < listMax) {
				return currentPoint = openNodes[curIndex].transform.position;
			}
			else {
				GetComponent<guardMovement>().mode = "passive";
				player.hasShot = false;
				search = false;
				mapped = false;
				return currentPoint;
			}
		}

		return currentPoint;
	}

	void startPath () {

		// From the guard's node it steps each time to the unclosed neighbour with the lowest
		// fScore, ties going to the lowest hScore, and closes each step so it is never revisited.
		Vector3 currentPosPath = new Vector3(Mathf.Round(transform.position.x), Mathf.Round(transform.position.y));
		currentNode = getNode (currentPosPath);
		if (currentNode == null) {
			return;
		}
		currentNode.State = nodeProps.NodeState.Closed;
		openNodes = new List<nodeProps>();
		curIndex = 0;

		//h&g scores, f scores & sorting
		for (int i=0; i<=localNodes.Count; i++) {
			nodeProps nodeleft = getNode(new Vector3 (currentNode.transform.position.x - 1, currentNode.transform.position.y));
			nodeProps noderight = getNode(new Vector3 (currentNode.transform.position.x + 1, currentNode.transform.position.y));
			nodeProps nodeup = getNode(new Vector3 (currentNode.transform.position.x, currentNode.transform.position.y + 1));
			nodeProps nodedown = getNode (new Vector3 (currentNode.transform.position.x, currentNode.transform.position.y - 1));


			List<nodeProps> options = new List<nodeProps>();
			if (nodeleft != null && nodeleft.State != nodeProps.NodeState.Closed) {
				options.Add(nodeleft);
			}
			if (noderight != null && noderight.State != nodeProps.NodeState.Closed) {
				options.Add(noderight);
			}
			if (nodeup != null && nodeup.State != nodeProps.NodeState.Closed) {
				options.Add(nodeup);
			}
			if (nodedown != null && nodedown.State != nodeProps.NodeState.Closed) {
				options.Add(nodedown);
			}
			if (options.Count == 0) {
				break;
			}

			sortListByF(options);
			// Example: neighbours with f 4, 4 and 6 leave the two 4s, and the one closer to the
			// player (lower h) wins.
			options = options.FindAll(node => node.fScore == options[0].fScore);

			if (options.Count > 1) {
				sortListByH(options);
			}

			nodeProps finalOption = options[0];
			finalOption.parent = currentNode;
			// Neighbours are 1 unit apart, so gScore grows by 1 from the previous node's.
			finalOption.gScore = currentNode.gScore + (Vector3.Distance (currentNode.transform.position, finalOption.transform.position));
			finalOption.fScore = finalOption.gScore + finalOption.hScore;

			finalOption.State = nodeProps.NodeState.Closed;

			openNodes.Add(finalOption);

			currentNode = finalOption;

			if (currentNode.hScore == 0) {
				break;
			}
		}
		mapped = true;
	}

	/// <summary>
	/// Nodes are found by position, so they must sit at whole-number coordinates for the rounded
	/// positions to match.
	/// </summary>
	nodeProps getNode(Vector3 pos)
 	{
 		return localNodes.Find (node => node.transform.position == pos);
 	}
}
