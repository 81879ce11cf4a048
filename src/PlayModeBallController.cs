/*
 * Drives the play-mode ball through a grab, sideways drag and upward-swipe throw. A press disables
 * the intro animation and sets a release threshold 50 pixels above the press point. Dragging keeps
 * the ball's height, clamps x to −3 to 3 and rolls it 4 degrees per frame in the move direction.
 * Crossing the threshold sets the shared ThrowStarted flag and records the swipe start. Release
 * converts the swipe to world space, applies a velocity change to SpawnMenuBall's current ball,
 * spawns a replacement and removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayModeBallController : MonoBehaviour
{
    GameObject Player;
    [HideInInspector]
    public float StartTime;
    [HideInInspector]
    public float DragTimeDiff;

    [HideInInspector]
    public float TempMousePosY;
    [HideInInspector]
    public float InitialMousePosY;

    Vector3 touchStart;
    Vector3 touchEnd;

    [SerializeField]
    private AnimationClip ballAnimationClip;

    private Vector3 screenPoint;
    private Vector3 offset;

    float TempX;
    float BallInitY;

    [HideInInspector]
    public bool isTimeSet;
    [HideInInspector]
    public bool touched;

    void Start()
    {
        // Resetting the shared flag on start re-arms dragging for this newly spawned ball.
        Var_Manager.instance.ThrowStarted = false;
        BallInitY = transform.position.y;

        StartCoroutine(WaitForStopBallStartAnimation());
    }

    void OnMouseUp()
    {
        // Without a crossed threshold the release is ignored, so small taps never throw.
        if (Var_Manager.instance.ThrowStarted)
        {
            touchEnd = Input.mousePosition;
            ThrowBall();
        }
    }

    void OnMouseDown()
    {
        transform.GetComponent<Animator>().enabled = false;
        screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // Only screenPoint.z matters later, as the depth used to map the pointer back into the
        // world.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

        touched = true;
        // The threshold is in screen pixels: pressing at y = 300 means the throw arms above y =
        // 350.
        InitialMousePosY = Input.mousePosition.y + 50;
    }

    void OnMouseDrag()
    {
        if (!Var_Manager.instance.ThrowStarted)
        {
            Vector3 ball_Pos = new Vector3(Input.mousePosition.x, transform.position.y, screenPoint.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(ball_Pos);
            // The converted point's y is discarded so the ball slides only sideways at its current
            // height.
            curPosition.y = transform.position.y;
            transform.position = curPosition;

            // The two checks clamp x to the range −3 to 3; a drag to x = 5 leaves the ball at 3.
            if (transform.position.x < -3f)
            {
                transform.position = new Vector3(-3f, transform.position.y, transform.position.z);
            }

            if (transform.position.x > 3f)
            {
                transform.position = new Vector3(3f, transform.position.y, transform.position.z);
            }

            if (transform.position.x < TempX)
            {
                transform.Rotate(0, 0, 4);
            }
            else if (transform.position.x > TempX)
            {
                transform.Rotate(0, 0, -4);
            }
            TempX = transform.position.x;

            // After this sets ThrowStarted, the enclosing check fails, so touchStart is recorded
            // only once per drag.
            if (Input.mousePosition.y > InitialMousePosY)
            {
                Var_Manager.instance.ThrowStarted = true;

                touched = true;
                touchStart = Input.mousePosition;
            }
        }
    }

    public void ThrowBall()
    {
        if (touched)
        {
            SoundManager.instance.Sounds[3].PlayOneShot(SoundManager.instance.BallThrowClip[Random.Range(0, SoundManager.instance.BallThrowClip.Length)]);

            touched = true;

            Vector3 worldTouchStart = new Vector3(), worldTouchEnd = new Vector3();

            // Start and end are unprojected at different depths near the camera, which shapes the
            // resulting world vector.
            touchStart.z = Camera.main.nearClipPlane - 0.2f;
            touchEnd.z = Camera.main.nearClipPlane - 0.08f;

            worldTouchStart = Camera.main.ScreenToWorldPoint(touchStart);
            worldTouchEnd = Camera.main.ScreenToWorldPoint(touchEnd);

            //Throw ball
            Vector3 ForceVector = worldTouchEnd - worldTouchStart;
            // Forward depth is overwritten, so every throw gets 0.1 × 600 = 60 units of forward
            // velocity change regardless of swipe length.
            ForceVector.z = 0.1f;

            SpawnMenuBall.instance.CurrentPlayer.GetComponent<Rigidbody>().useGravity = true;
            // ForceMode.VelocityChange ignores mass; the ball gains ForceVector × 600 in velocity
            // at once.
            SpawnMenuBall.instance.CurrentPlayer.GetComponent<Rigidbody>().AddForce(ForceVector * 600, ForceMode.VelocityChange);

            // The spawn follows the AddForce call, since Ins_ball reassigns CurrentPlayer.
            SpawnMenuBall.instance.Ins_ball();
            SpawnMenuBall.instance.StopInstruction();
            // Removing this component ends input handling on the thrown ball while leaving the
            // ball itself.
            Destroy(GetComponent<PlayModeBallController>());
        }
    }

    IEnumerator WaitForStopBallStartAnimation()
    {
        // Waits the intro clip's length, then turns the Animator off so physics and drag control
        // the transform.
        yield return new WaitForSeconds(ballAnimationClip.length);
        gameObject.GetComponent<Animator>().enabled = false;
    }

    IEnumerator LoadScene()
    {
        // After one second, LoadingScene is loaded synchronously.
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("LoadingScene");
    }

}
