/*
 * Caches this object's Rigidbody on Start and lets callers turn physics off and on through
 * isKinematic; any exception, such as a missing Rigidbody, is swallowed.
 */
using UnityEngine;

public class RBController : MonoBehaviour {

    Rigidbody _rb;
    GameObject[] objs;

    void Start() {
        try {
            _rb = GetComponent<Rigidbody>();
        } catch (System.Exception) { }
    }

    public void FreezeRB() {
        try {
            _rb.isKinematic = true;
        } catch (System.Exception) { }
    }

    public void UnfreezeRB() {
        try {
            _rb.isKinematic = false;
        } catch (System.Exception) { }
    }
}
