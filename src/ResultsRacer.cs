/*
 * A behaviour whose Start and Update are empty.
 */
using UnityEngine;

public class ResultsRacer : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
