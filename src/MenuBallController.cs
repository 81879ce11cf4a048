/*
 * Lets the player grab a menu ball, slide it sideways, and throw it with an upward swipe. Pressing
 * records the screen depth and sets a throw threshold 50 pixels above the press. Dragging moves
 * the ball horizontally within x −3 to 3 and spins it. Once the pointer passes the threshold, the
 * shared ThrowStarted flag locks dragging and fixes the swipe start. Releasing turns the swipe
 * into a velocity change on SpawnMenuBall's current ball, spawns the next ball, hides the hint and
 * removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuBallController : MonoBehaviour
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

    bool CollidedOnce;

    [HideInInspector]
    public bool isTimeSet;
    [HideInInspector]
    public bool touched;

    void Start()
    {
        // ThrowStarted lives on the shared Var_Manager, so each newly started ball resets it and
        // re-enables dragging for itself.
        Var_Manager.instance.ThrowStarted = false;
        BallInitY = transform.position.y;

        StartCoroutine(WaitForStopBallStartAnimation());
    }

    void OnMouseUp()
    {
        // Release only throws if the drag crossed the threshold; a short tap or sideways drag does
        // nothing.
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
        // screenPoint.z, the ball's depth from the camera, is reused while dragging; offset is
        // stored here only.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

        touched = true;
        // For example, a press at y = 400 sets the threshold to 450 pixels.
        InitialMousePosY = Input.mousePosition.y + 50;
    }

    void OnMouseDrag()
    {
        if (!Var_Manager.instance.ThrowStarted)
        {
            Vector3 ball_Pos = new Vector3(Input.mousePosition.x, transform.position.y, screenPoint.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(ball_Pos);
            // Only the horizontal placement comes from the pointer; the ball's height is forced
            // back to its current y.
            curPosition.y = transform.position.y;
            transform.position = curPosition;

            if (transform.position.x < -3f)
            {
                transform.position = new Vector3(-3f, transform.position.y, transform.position.z);
            }

            if (transform.position.x > 3f)
            {
                transform.position = new Vector3(3f, transform.position.y, transform.position.z);
            }

            // The ball rolls 4 degrees about z per frame toward its direction of motion and stays
            // put when x is unchanged.
            if (transform.position.x < TempX)
            {
                transform.Rotate(0, 0, 4);
            }
            else if (transform.position.x > TempX)
            {
                transform.Rotate(0, 0, -4);
            }
            TempX = transform.position.x;

            // Because this block stops running once ThrowStarted is set, touchStart keeps the
            // first position past the threshold, e.g. y = 460 for a threshold of 450.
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

            // The two screen points are given different depths, so their world difference depends
            // on these offsets as well as the swipe.
            touchStart.z = Camera.main.nearClipPlane - 0.2f;
            touchEnd.z = Camera.main.nearClipPlane - 0.08f;

            worldTouchStart = Camera.main.ScreenToWorldPoint(touchStart);
            worldTouchEnd = Camera.main.ScreenToWorldPoint(touchEnd);

            //Throw ball
            Vector3 ForceVector = worldTouchEnd - worldTouchStart;
            // Depth is fixed rather than taken from the swipe: 0.1 × 600 always gives a forward
            // velocity change of 60, while x and y scale with the swipe.
            ForceVector.z = 0.1f;

            SpawnMenuBall.instance.CurrentPlayer.GetComponent<Rigidbody>().useGravity = true;
            // Force goes to SpawnMenuBall.CurrentPlayer, so it must be applied before Ins_ball
            // replaces that reference with the next ball.
            SpawnMenuBall.instance.CurrentPlayer.GetComponent<Rigidbody>().AddForce(ForceVector * 600, ForceMode.VelocityChange);

            SpawnMenuBall.instance.Ins_ball();
            SpawnMenuBall.instance.StopInstruction();
            Destroy(GetComponent<MenuBallController>());
        }
    }

    IEnumerator WaitForStopBallStartAnimation()
    {
        // Requires ballAnimationClip to be assigned; the Animator is disabled after the intro
        // clip's length, unless a press already turned it off.
        yield return new WaitForSeconds(ballAnimationClip.length);
        gameObject.GetComponent<Animator>().enabled = false;
    }
}
