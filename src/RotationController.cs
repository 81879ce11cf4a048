using UnityEngine;

/// <summary>
/// Spins the object about its local Z by 6 degrees per frame, so speed depends on frame rate.
/// </summary>
public class RotationController : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        transform.Rotate(0, 0, -6);
	}
}
