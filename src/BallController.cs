using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Ball the player drags sideways and flicks upward. A throw starts only after an upward drag past
/// a threshold, and the impulse is applied on release.
/// </summary>
public class BallController : MonoBehaviour
{
    public static BallController instance;
    [SerializeField] GameObject Player;
    private Vector3 touchStart;  // Position where the throw gesture starts
    private Vector3 touchEnd;    // Position where the user releases the touch
    public float StartTime;
    public float DragTimeDiff;
    public float TempMousePosY;
    public float InitialMousePosY;
    [SerializeField] Transform TargetPoint;
    private Vector3 screenPoint;
    private Vector3 offset;
    float TempX;
    float BallInitY;
    public bool isTimeSet;
    public bool ThrowStarted;

    void Awake()
    {
        // Each newly spawned ball overwrites this, so it always points at the most recently
        // awakened ball.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        BallInitY = transform.position.y;
    }

    void OnTriggerEnter(Collider target)
    {
        if(target.CompareTag("BallStop"))
        {
            // Stops the animation at the stop point so it no longer drives the ball's transform.
            gameObject.GetComponent<Animator>().enabled = false;
            GamePlayController.instance.FindPausableObjects();
        }
    }

    void OnMouseUp()
    {
        // Releasing before the upward threshold is crossed does nothing, so the ball stays
        // draggable.
        if(ThrowStarted)
        {
            touchEnd = Input.mousePosition; // Capture the ending position
            ThrowBall();                     // Trigger the throw when the user releases the mouse
        }
    }
    

    void OnMouseDown()
    {
        if(!ThrowStarted)
        {
            // The animation is switched off so it does not fight the positions set while dragging.
            transform.GetComponent<Animator>().enabled = false;
            // Capture the initial screen position of the object
            screenPoint = Camera.main.WorldToScreenPoint(transform.position);

            // Calculate the offset between the object's position and the mouse position
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            VariableManager.instance.touched = true;
            // The drag must rise 50 pixels above the press point to start a throw. For example, a
            // press at y=300 starts the throw once the drag passes y=350.
            InitialMousePosY = Input.mousePosition.y + 50;
        }
    }

    void OnMouseDrag()
    {
        if(!ThrowStarted)
        {
            #region TopBottomAndSideControlAndRotation
        // Only the pointer's x is followed; the ball keeps its height and depth.
        Vector3 playerViewPosition = new Vector3(Input.mousePosition.x, transform.position.y, screenPoint.z);
        Vector3 playerView = Camera.main.ScreenToWorldPoint(playerViewPosition);
        playerView.y = transform.position.y; // Maintain the y value
        transform.position = playerView;

        // Restrict the position between X = -3 and X = 3
        if (transform.position.x < -3)
        {
            transform.position = new Vector3(-3, transform.position.y, transform.position.z);
        }
        if (transform.position.x > 3)
        {
            transform.position = new Vector3(3, transform.position.y, transform.position.z);
        }

        // Rotate the object based on its horizontal movement
        if (transform.position.x < TempX)
        {
            transform.Rotate(0, 0, 4); // Rotate clockwise when moving left
        }
        else if (transform.position.x > TempX)
        {
            transform.Rotate(0, 0, -4); // Rotate counter-clockwise when moving right
        }

        TempX = transform.position.x; // Update TempX to the current X position
        #endregion

        // Because ThrowStarted blocks later drags, touchStart is the first drag point above the
        // threshold.
        if(Input.mousePosition.y > InitialMousePosY)
        {
            VariableManager.instance.FirstBallThrown = true;
            VariableManager.instance.Hand_Obj.SetActive(false);
            ThrowStarted = true;
            VariableManager.instance.touched = true;
            touchStart = Input.mousePosition; // Capture the starting position
        }
        }
    }

    // Method to apply impulse to the ball based on the drag direction and speed
    public void ThrowBall()
    {
        if(VariableManager.instance.touched)
        {
            SoundManager.instance.Sounds[10].PlayOneShot(SoundManager.instance.BallThrowClip[Random.Range(0,SoundManager.instance.BallThrowClip.Length)]);
            VariableManager.instance.touched = true;

            #region enableGravityAndApplyForce
                // Calculate the direction vector from the touch points
                Vector3 startPos = new Vector3();
                Vector3 endPos = new Vector3();

                // Use a fixed depth for calculating the world coordinates from the screen
                touchStart.z = Camera.main.nearClipPlane-0.2f;  // Set the depth relative to the camera’s near clipping plane for touchStart
                // The end point sits 0.12 farther from the camera than the start, so every throw
                // gets some push away from the camera. With the 800 multiplier, even a release
                // with no further movement gives an impulse of about 96 along the view direction.
                touchEnd.z = Camera.main.nearClipPlane-0.08f;    // Set the depth relative to the camera’s near clipping plane for touchEnd

                // Convert the screen positions to world space coordinates
                startPos = Camera.main.ScreenToWorldPoint(touchStart);  // Where the touch began (start of the swipe)
                endPos = Camera.main.ScreenToWorldPoint(touchEnd);        // Where the touch ended (end of the swipe)

                // Direction vector pointing from startPos to endPos
                Vector3 direction = endPos - startPos;

                VariableManager.instance.CurrentPlayer.GetComponent<Rigidbody>().useGravity = true;

                // Apply a force in the swipe direction with a force multiplier
                VariableManager.instance.CurrentPlayer.GetComponent<Rigidbody>().AddForce(direction * 800f, ForceMode.Impulse);
            #endregion
            // Balls are only counted down in this scene.
            if(TheGameController.instance.LoadedScene.Equals("GamePlay_BallBased"))
            {
                if(VariableManager.instance.CurrentPlayer.tag.Equals("FinalPlayer") && !VariableManager.instance.usingExtraBall)
                {
                    StartCoroutine(BallSpeedManager.instance.WaitForSlowMotion());
                }

                TheGameController.instance.NumberOfBalls--;
                if(TheGameController.instance.NumberOfBalls <=5)
                {
                    // LeftBallMaterial is indexed by the remaining count (0 to 5), so it needs at
                    // least six entries.
                    VariableManager.instance.LeftBalls.GetComponent<Renderer>().sharedMaterial = VariableManager.instance.LeftBallMaterial[TheGameController.instance.NumberOfBalls];
                }
                if(TheGameController.instance.NumberOfBalls >5)
                {
                    // Only balls beyond five are shown here. For example, 8 balls display "3".
                    VariableManager.instance.ExtraBallInBoardText.GetComponent<TextMesh>().text = string.Empty+(TheGameController.instance.NumberOfBalls-5);
                }
                else
                {
                    VariableManager.instance.ExtraBallObject.SetActive(false);
                }
                // With no balls left, no new ball is spawned and this component stays on the ball.
                if(TheGameController.instance.NumberOfBalls <1) 
                {
                    return;
                }
            }
            SpawnController.instance.CreateBall();
            // Removing this component stops the thrown ball from reacting to input, so only the
            // new ball can be dragged.
            Destroy(GetComponent<BallController>());
        }
    }
}
