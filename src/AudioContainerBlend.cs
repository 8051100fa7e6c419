/*
 * Empty MonoBehaviour: Start and Update do nothing, so attaching it changes nothing.
 */
using UnityEngine;

public class AudioContainerBlend : MonoBehaviour {

	
	void Start () {
		
	}
	
	void Update () {
	
	}
}
