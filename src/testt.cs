using UnityEngine;

public class testt : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        MeshRenderer m = gameObject.GetComponent<MeshRenderer>();
        // Lerp clamps t to 0..1, so colour stays blue after one second.
        m.material.color = Color.Lerp(Color.red, Color.blue, Time.time);
	}
}
