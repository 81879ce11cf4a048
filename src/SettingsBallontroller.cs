/*
 * Handles the settings-screen ball throw. Pressing the ball stops its intro animation and sets a
 * 50-pixel upward threshold. Dragging slides the ball sideways within x −3 to 3, keeps its height
 * and spins it toward the move direction. Passing the threshold sets the shared ThrowStarted flag
 * and fixes the swipe start. Releasing after that launches SpawnMenuBall's current ball along the
 * swipe with a fixed forward push, spawns the next ball, hides the hint and removes this
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsBallontroller : MonoBehaviour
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
    // Use this for initialization

    void Start()
    {
        // The shared flag must be false for OnMouseDrag to move this ball, so each new ball clears
        // it.
        Var_Manager.instance.ThrowStarted = false;
        BallInitY = transform.position.y;

        StartCoroutine(WaitForStopBallStartAnimation());
    }

    void OnMouseUp()
    {
        // Only an armed drag throws; releasing below the threshold leaves the ball in place.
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
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

        touched = true;
        // For instance, a press at y = 250 arms the throw once the pointer passes y = 300.
        InitialMousePosY = Input.mousePosition.y + 50;
    }

    void OnMouseDrag()
    {
        if (!Var_Manager.instance.ThrowStarted)
        {
            Vector3 ball_Pos = new Vector3(Input.mousePosition.x, transform.position.y, screenPoint.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(ball_Pos);
            // The ball's y is restored after unprojection, so vertical pointer motion never lifts
            // it.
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

            // Compared with last frame's x: moving left adds 4 degrees about z, moving right
            // subtracts 4, no movement adds none.
            if (transform.position.x < TempX)
            {
                transform.Rotate(0, 0, 4);
            }
            else if (transform.position.x > TempX)
            {
                transform.Rotate(0, 0, -4);
            }
            TempX = transform.position.x;

            // The first frame above the threshold records touchStart and locks further dragging.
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

            // Both screen points get a depth just inside the near clip plane, with different
            // offsets, before conversion to world space.
            touchStart.z = Camera.main.nearClipPlane - 0.2f;
            touchEnd.z = Camera.main.nearClipPlane - 0.08f;

            worldTouchStart = Camera.main.ScreenToWorldPoint(touchStart);
            worldTouchEnd = Camera.main.ScreenToWorldPoint(touchEnd);

            //Throw ball
            Vector3 ForceVector = worldTouchEnd - worldTouchStart;
            // With z fixed at 0.1, the forward push is always 60 after scaling by 600.
            ForceVector.z = 0.1f;

            SpawnMenuBall.instance.CurrentPlayer.GetComponent<Rigidbody>().useGravity = true;
            // The push goes to SpawnMenuBall.CurrentPlayer, so this must run before Ins_ball
            // replaces that reference.
            SpawnMenuBall.instance.CurrentPlayer.GetComponent<Rigidbody>().AddForce(ForceVector * 600, ForceMode.VelocityChange);

            SpawnMenuBall.instance.Ins_ball();
            SpawnMenuBall.instance.StopInstruction();
            // Removing this component stops further mouse handling on the thrown ball.
            Destroy(GetComponent<SettingsBallontroller>());
        }
    }

    IEnumerator WaitForStopBallStartAnimation()
    {
        // ballAnimationClip must be assigned, since its length sets the delay before the Animator
        // is switched off.
        yield return new WaitForSeconds(ballAnimationClip.length);
        gameObject.GetComponent<Animator>().enabled = false;
    }

}
