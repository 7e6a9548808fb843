using UnityEngine;

public class AutoRotate : MonoBehaviour {
	public Vector3 speed;
	
	// Update is called once per frame
	void Update () {
		// Speed is in degrees per second on each axis.
		this.transform.Rotate(Time.deltaTime * speed.x, Time.deltaTime * speed.y, Time.deltaTime * speed.z);
	}
}
