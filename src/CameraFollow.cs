using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public Transform target;
    private Transform originalTarget;

    private void Awake()
    {
        // store the original incase we need to give the camera back to player
        originalTarget = target;
    }

    // Update is called once per frame
    void Update () {
        // The velocity reference is recreated each frame, so SmoothDamp keeps no momentum between
        // frames.
        Vector3 velocity = Vector3.zero;

        // The camera sits one unit behind the target, along the target's forward direction.
        Vector3 targetForward = target.transform.forward;

        Vector3 nextPosition = target.transform.position - targetForward;
        
        // Smoothly and Lerp the camera with offset
        this.transform.position = Vector3.SmoothDamp(transform.position, nextPosition, ref velocity, 0.05f);
        
        // Rotate the camera
        this.transform.LookAt(target.transform);

        // Overrides the LookAt above; the camera ends up with the target's exact rotation.
        this.transform.rotation = target.transform.rotation;
	}

    public void ResetToOrigin()
    {
        target = originalTarget;
    }
}
