/*
 * A MonoBehaviour whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class Acceessories : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		
	}
}
