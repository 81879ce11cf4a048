/*
 * Holds per-scene game state and scene references as a singleton that other scripts read and write
 * through instance: score, multiplier, flags, timer, panels, balls and barrel bodies. Start resets
 * the multiplier to 1, the timer to 1:00 and the pause, game-over and stage-clear flags to false.
 * OnDestroy sets instance to null, and the next Awake sets it again.
 */
using UnityEngine;

public class VariableManager : MonoBehaviour {

    public static VariableManager instance;

    // Non-Serialized Variables
    [HideInInspector]
    public int GameplayScore;
    [HideInInspector]
    public int ScoreMultiplier;

    [HideInInspector]
    public bool touched;
    [HideInInspector]
    public bool FirstBallThrown;
    [HideInInspector]
    public bool HighScoredOnce;
    [HideInInspector]
    public bool usingExtraBall;
    [HideInInspector]
    public bool RBKinematic;
    /// <summary>
    /// True from a ball-based set's creation until its front panel is hidden.
    /// </summary>
    [HideInInspector]
    public bool BarrelCloneGenerated;
    /// <summary>
    /// While true, the timed barrel loop skips spawning; it is cleared 3 seconds after a 3X set.
    /// </summary>
    [HideInInspector]
    public bool Barrel3XGenerated;



    // Inspector
    public GameObject ScoreText;
    public GameObject HighScoreText;
    public GameObject ScoreMultiplierText;
    public GameObject ExtraBallInBoardText;
    public GameObject FrontPanel;
    public GameObject ScoreMultiplierObject;
    public GameObject LeftBalls;
    public GameObject NewRecord;
    public GameObject ExtraBallObject;
    /// <summary>
    /// Indexed by the ball count 0..5, so it needs six entries.
    /// </summary>
    public Material[] LeftBallMaterial;
    public GameObject ExtraBallParticle;
    public GameObject BlastBarrelParticle;
    public GameObject BlastObject;
    public GameObject CylinderParticle;
    public GameObject ExtraBallText;
    public GameObject ExtraTimeText;
    public GameObject _5MinusText;
    public GameObject TimeUpText;
    public GameObject _3XBarrel;
    public GameObject FloatingPlus5;
    public Material ExtraBallMaterial;
    [HideInInspector]
    public GameObject CurrentPlayer; // Used for animating Front Panel in case user uses Extra ball
    [HideInInspector]
    public GameObject PreviousPlayer;    // Same As Above

    // Hand For Animation
    public GameObject Hand_Obj;

    // 3D Layer Security
    public GameObject FrontPanel3D;
    public GameObject TransparentPanel3D;

    // Animation Related
    public Animator PausePanelAnimator;
    public Animator[] PanelCube;
    /// <summary>
    /// Its length sets the delay before the level start sound.
    /// </summary>
    public AnimationClip PausePanelAnimClip;
    /// <summary>
    /// Its length sets how long the front panel stays up before the next ball or barrel.
    /// </summary>
    public AnimationClip FrontPanelClip;
    public Material Pause;
    public Material Resume;

    // Step By Step
    public Rigidbody[] BarrelRB;

    // Timer
    public int minutes;
    /// <summary>
    /// Counted down by the timer; the round ends at 0:00.
    /// </summary>
    public int Seconds;
    public TextMesh TimerText;
    

    public RBController[] PausableObjs;
    /// <summary>
    /// Read every frame by spinning objects and by the barrel spawn loop.
    /// </summary>
    public bool isPaused;
    public bool IsGameOver;
    public bool IsStageClear;
    public bool IsConfirmationOpened;
    public bool IsPausePanelOpened;

	// Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start () {
        ScoreMultiplier = 1;
        // Each round starts at one minute.
        minutes = 1;
        Seconds = 0;
        isPaused = false;
        IsGameOver = false;
        IsStageClear = false;
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
