/*
 * A MonoBehaviour whose Start and Update are empty, so attaching it does nothing.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

}
