using UnityEngine;

public class RotaSky : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // One degree per second, so a full sky turn takes six minutes.
        this.transform.Rotate(0, 1 * Time.deltaTime, 0, Space.World);

	}
}
