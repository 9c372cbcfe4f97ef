using System.Collections.Generic;
using UnityEngine;

public class pathFinding : MonoBehaviour {
    public List<nodeProps> nodes;
    public bool searching;
    public nodeProps target;
    
	// Use this for initialization
	void Awake () {
        nodes = new List<nodeProps>();
        searching = false;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
