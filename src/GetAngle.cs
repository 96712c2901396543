using UnityEngine;

public class GetAngle : MonoBehaviour {
    public Transform target;
    public float angle;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 targetDir = target.position - transform.position;
        Vector3 forward = transform.up;
        // Unsigned angle in degrees, 0 to 180, between the up axis and the direction to target.
        // Left and right give the same value.
        angle = Vector3.Angle(targetDir, forward);
    }
}
