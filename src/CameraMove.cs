using UnityEngine;

/// <summary>
/// Replays the side camera animations in turn, one every six seconds, from the start of the scene.
/// </summary>
public class CameraMove : MonoBehaviour
{
    [SerializeField]
    GameObject FocusPlayerThrow;
    [SerializeField]
    GameObject barrale;
    bool ismove;
    bool smooth = true;
    float smoothspeed = 0.125f;
    Vector3 CameraOffset = new Vector3(0, 1, -9);
    float speed = 0.125f;
    bool rightSideNext;
    void Start()
    {
        InvokeRepeating("_play", 0, 6);
        barrale.transform.forward = transform.forward * speed;
    }
    void _play()
    {
        // A second Play call in the same frame would replace the first on the same layer, so each replay plays the other side.
        GetComponent<Animator>().Play(rightSideNext ? "RightSideCameraMove" : "LeftSideCameraMove");
        rightSideNext = !rightSideNext;
    }
    
}
