/*
 * Launches an object upward once with a random force, then spins it each frame by random per-axis
 * angles. Every frame it mirrors the shared pause flag into its Rigidbody's isKinematic.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

    float degreeX;
    float degreeY;
    float degreeZ;
    Rigidbody rb;

    bool kinmaticTrueDone;
    bool KinematicFalseDone;

	// Use this for initialization
	void Start () {
        // The int overload of Random.Range excludes its maximum, so X is -4..3, Y -3..2 and Z
        // -2..1 degrees per frame, and zero is possible.
        degreeX = Random.Range(-4, 4);
        degreeY = Random.Range(-3, 3);
        degreeZ = Random.Range(-2, 2);

        // The force is a whole number from 1000 to 1149.
        GetComponent<Rigidbody>().AddForce(Vector3.up * Random.Range(1000, 1150));
        rb = gameObject.GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {

        if (!VariableManager.instance.isPaused) {
            transform.Rotate(degreeX, degreeY, degreeZ);
        }

        if (VariableManager.instance.isPaused)
        {
            
            kinmaticTrueDone = true;
            
            rb.isKinematic = true;
            
        }
        else if (!VariableManager.instance.isPaused)
        {
            KinematicFalseDone = true;

            rb.isKinematic = false;
        }

    }
}
