using UnityEngine;

public class RoateProp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 50 degrees per second about world up, independent of frame rate.
        this.transform.Rotate(0, 50 * Time.deltaTime, 0, Space.World);
	}
}
