/*
 * Spawns balls and barrels for two modes, chosen by the exact scene name in
 * TheGameController.LoadedScene: "GamePlay_BallBased" or a timed mode. In ball mode, each
 * CreateBarrel advances the level indicator and updates the score multiplier from the balls used.
 * It then destroys the old balls, instantiates the next barrel set and rebuilds BarrelRB. After
 * the front panel clip, DeActivateFrontPanel creates the next ball. In timed mode, the panel
 * coroutine starts WaitToCreateBarrel, a loop that drops a random barrel at a spawn point every
 * few seconds while time remains. State is shared through the VariableManager and
 * TheGameController singletons.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

public class SpawnController : MonoBehaviour {

    #region VARIABLES


    public static SpawnController instance;

    // BallBased
    public GameObject BallPrefab;
    public GameObject LevelIndicatorPrefab;
    public GameObject LevelIndicatorParent;

    private GameObject LevelIndicatorObject;
    [HideInInspector]
    public GameObject BarrelClone;


    /// <summary>
    /// Index of the next material in LevelIndicatorMaterial; a new indicator object is made only
    /// when this is 0.
    /// </summary>
    private int LevelIndicator;
    /// <summary>
    /// Count of indicator objects made; every seventh one starts a new row.
    /// </summary>
    private int NumberOfLevelIndicator;
    /// <summary>
    /// Local position for the next indicator under LevelIndicatorParent.
    /// </summary>
    private float LevelPosX;
    private float LevelPosY;
    private float LevelPosZ;
    /// <summary>
    /// Ball count recorded after the last barrel set, compared with the current count to decide how
    /// many balls were used.
    /// </summary>
    private int BallStatus;




    public Material[] LevelIndicatorMaterial;



    public GameObject[] BarrelsPrefab;
    public GameObject[] BonusBarrelPrefab_TimeBased;
    public GameObject NormalBarrelPrefab;
    public GameObject Barrels_3x;

    [SerializeField]
    private Material FinalBallMaterial;
    [SerializeField]
    private Material NormalBallMaterial;
    [SerializeField]
    private Material TimeGPBallMaterial;
    [SerializeField]
    private GameObject[] BarrelSpawnPoint;
    [SerializeField]
    private GameObject SmokeEffect;

    /// <summary>
    /// True until the first CreateBarrel, so the opening set does not add a ball.
    /// </summary>
    private bool IsGameStarted = true;
    /// <summary>
    /// Set to -1 in timed mode so that the first spawn point drawn is accepted.
    /// </summary>
    private int LastBarrelSpawnPoint;
    private int LastBarrelNumber;


    #endregion

    #region DEFAULT_METHODS

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {

        if (TheGameController.instance.LoadedScene.Equals("GamePlay_BallBased"))
        {
            BallStatus = TheGameController.instance.NumberOfBalls;
            LevelIndicator = 0;
            NumberOfLevelIndicator = 0;
            // Starting position of the first level indicator.
            LevelPosX = -0.36f;
            LevelPosY = -0.17f;
            LevelPosZ = -0.55f;

            StartCoroutine(LevelStartSound());

            CreateBall();
            CreateBarrel();
        }

        else
        {
            LastBarrelSpawnPoint = -1;
            CreateBall();

            VariableManager.instance.FrontPanel.SetActive(true);
            StartCoroutine(DeActivateFrontPanel());
        }
	}

    #endregion

    #region PUBLIC_METHODS

    public void CreateBall()
    {
        if (TheGameController.instance.LoadedScene.Equals("GamePlay_BallBased")) 
        {
            // With no balls left, nothing is created.
            if (TheGameController.instance.NumberOfBalls > 0)
            {
                GameObject Obj = Instantiate(BallPrefab);

                // The last ball is tagged FinalPlayer.
                if (TheGameController.instance.NumberOfBalls == 1)
                {
                    Obj.tag = "FinalPlayer";
                }

                // The previous ball is kept so that CreateBarrel can destroy both it and the
                // current one.
                VariableManager.instance.PreviousPlayer = VariableManager.instance.CurrentPlayer;
                VariableManager.instance.CurrentPlayer = Obj;

                // The final-ball material is used only when the last ball is not an extra ball.
                if (TheGameController.instance.NumberOfBalls == 1 && !VariableManager.instance.usingExtraBall)
                {
                    VariableManager.instance.CurrentPlayer.GetComponent<Renderer>().sharedMaterial = FinalBallMaterial;
                }

                else
                {
                    VariableManager.instance.CurrentPlayer.GetComponent<Renderer>().sharedMaterial = NormalBallMaterial;
                }
            }
        }

        else
        {
            GameObject Obj = Instantiate(BallPrefab);
            VariableManager.instance.CurrentPlayer = Obj;
            VariableManager.instance.CurrentPlayer.GetComponent<Renderer>().sharedMaterial = TimeGPBallMaterial;
        }
        
    }

    

    public void CreateBarrel()
    {
        if (TheGameController.instance.LoadedScene.Equals("GamePlay_BallBased"))
        {
            // Resets time scale to normal speed before each new set.
            Time.timeScale = 1.0f;

            // Trace: the first indicator is placed at X -0.36, and X becomes -0.30. The seventh
            // lands at 0.00, the count reaches 7, X resets to -0.30 and Y drops from -0.17 to
            // -0.222.
            if (LevelIndicator == 0)
            {
                GenerateNewLevelIndicator();

                LevelPosX += 0.06f;

                if (NumberOfLevelIndicator % 7 == 0)
                {
                    LevelPosX = -0.30f;
                    LevelPosY -= 0.052f;
                }
            }
               

            SetLevelIndicator();

            // Example: with BallStatus 5, a count of 4 raises the multiplier by one, up to 9. A
            // count of 3 or fewer resets it to 1. An unchanged count leaves it as is.
            if (TheGameController.instance.NumberOfBalls == BallStatus - 1)
            {
                if (VariableManager.instance.ScoreMultiplier >= 9)
                {
                    VariableManager.instance.ScoreMultiplier = 9;
                }

                else
                {
                    VariableManager.instance.ScoreMultiplier++;
                }
            }

            else if (TheGameController.instance.NumberOfBalls < BallStatus - 1)
            {
                VariableManager.instance.ScoreMultiplier = 1;
            }

            VariableManager.instance.ScoreMultiplierObject.SetActive(false);
            VariableManager.instance.ExtraBallObject.SetActive(false);


            // Both balls are removed before the new set appears.
            if (VariableManager.instance.CurrentPlayer != null)
            {
                Destroy(VariableManager.instance.CurrentPlayer.gameObject);
            }

            if (VariableManager.instance.PreviousPlayer != null)
            {
                Destroy(VariableManager.instance.PreviousPlayer.gameObject);
            }

            VariableManager.instance.FrontPanel.SetActive(true);
            VariableManager.instance.TransparentPanel3D.SetActive(true);
            StartCoroutine(DeActivateFrontPanel());
            // BarrelPrefabCount picks this set's prefab and is advanced with wraparound below.
            BarrelClone = Instantiate(BarrelsPrefab[TheGameController.instance.BarrelPrefabCount]);

            // Counts the children whose names contain "Can". The count is added onto
            // NumberOfBarrels, so TotalBarrels equals this set's cans only when NumberOfBarrels is
            // zero on entry.
            for (int i = 0; i < BarrelClone.transform.childCount; i++)
            {

                if (BarrelClone.transform.GetChild(i).name.Contains("Can"))
                {
                    TheGameController.instance.NumberOfBarrels++;
                }
            }

            TheGameController.instance.TotalBarrels = TheGameController.instance.NumberOfBarrels;



            // Must run after TotalBarrels is set, since it sizes BarrelRB from it.
            ResetRBArray();

            VariableManager.instance.BarrelCloneGenerated = true;

            // Every set after the first adds one ball back.
            if (!IsGameStarted)
            {
                TheGameController.instance.NumberOfBalls++;
            }

            IsGameStarted = false;

            // LeftBallMaterial is indexed by the ball count, so counts 0..5 need six materials;
            // above 5 the extra-ball board is shown instead.
            if (TheGameController.instance.NumberOfBalls <= 5)
            {
                VariableManager.instance.LeftBalls.GetComponent<Renderer>().sharedMaterial = VariableManager.instance.LeftBallMaterial[TheGameController.instance.NumberOfBalls];
            }

            // Example with 4 prefabs: the counts run 0,1,2,3 and then return to 0.
            if (TheGameController.instance.BarrelPrefabCount < BarrelsPrefab.Length - 1)
            {
                TheGameController.instance.BarrelPrefabCount++;
            }

            else
            {
                TheGameController.instance.BarrelPrefabCount = 0;
            }

            // The count is recorded after any added ball, for the next multiplier check.
            BallStatus = TheGameController.instance.NumberOfBalls;
        }

        else
        {
            // Timed mode uses a random prefab at a random spawn point with a uniform scale from
            // 1.1 to 2.1, plus smoke and a random spawn clip on Sounds[12].
            BarrelClone = Instantiate(ChooseBarrel(), BarrelSpawnPoint[ChooseSpawnPoint()].transform.position, Quaternion.identity);
            float _BarrelScale = UnityEngine.Random.Range(1.1f, 2.1f);
            BarrelClone.transform.localScale = new Vector3(_BarrelScale, _BarrelScale, _BarrelScale);

            GameObject _SmokeEffect = Instantiate(SmokeEffect, BarrelClone.transform.position, Quaternion.identity);

            SoundManager.instance.Sounds[12].PlayOneShot(SoundManager.instance.InstantiateBarrelClip[UnityEngine.Random.Range(0, SoundManager.instance.InstantiateBarrelClip.Length)]);
            Destroy(_SmokeEffect,2.0f);
        }
        
    }

    /// <summary>
    /// Places one Barrels_3x at each of the first three spawn points, so BarrelSpawnPoint needs at
    /// least three entries.
    /// </summary>
    public void Generate3XBarrels()
    {

        for (int i = 0; i < 3; i++)
        {
            BarrelClone = Instantiate(Barrels_3x, BarrelSpawnPoint[i].transform.position, Quaternion.identity);
            // The int overload gives a whole-number Z from 24 to 29.
            BarrelClone.transform.position = new Vector3(BarrelClone.transform.position.x,BarrelClone.transform.position.y, UnityEngine.Random.Range(24,30));

            GameObject _SmokeEffect = Instantiate(SmokeEffect, BarrelClone.transform.position, Quaternion.identity);

            SoundManager.instance.Sounds[12].PlayOneShot(SoundManager.instance.InstantiateBarrelClip[UnityEngine.Random.Range(0, SoundManager.instance.InstantiateBarrelClip.Length)]);
            Destroy(_SmokeEffect, 2.0f);
        }

        StartCoroutine(WaitToLoadRegularBarrel());
    }

    /// <summary>
    /// After 3 seconds it clears Barrel3XGenerated, which lets WaitToCreateBarrel spawn again.
    /// </summary>
    IEnumerator WaitToLoadRegularBarrel()
    {
        yield return new WaitForSeconds(3.0f);
        VariableManager.instance.Barrel3XGenerated = false;
    }

    GameObject ChooseBarrel()
    {
        GameObject _Barrel;
        // The roll is 1..10, so 1..7 (70%) gives the normal barrel and 8..10 a bonus barrel.
        int x = UnityEngine.Random.Range(1, 11);
        if (x <= 7)
        {
            _Barrel = NormalBarrelPrefab;

        }

        else
        {
            int _y = UnityEngine.Random.Range(0, BonusBarrelPrefab_TimeBased.Length);

            // Avoids repeating the last bonus barrel by stepping to the next index with
            // wraparound. Example with 3 prefabs: last 2 and roll 2 gives 0.
            if (_y == LastBarrelNumber)
            {
                if (_y == BonusBarrelPrefab_TimeBased.Length - 1)
                {
                    _y = 0;
                }

                else
                {
                    _y++;
                }
                LastBarrelNumber = _y;
            }

            else
            {
                LastBarrelNumber = _y;
            }

            _Barrel = BonusBarrelPrefab_TimeBased[_y];
        }

        return _Barrel;
    }

    int ChooseSpawnPoint()
    {
        // Uniform index from 0 to Length-1; the value returned is whatever LastBarrelSpawnPoint
        // holds.
        int x = UnityEngine.Random.Range(0, BarrelSpawnPoint.Length);

        if (x == LastBarrelSpawnPoint)
        {
            ChooseSpawnPoint();
        }

        else
        {
            LastBarrelSpawnPoint = x;
        }

        return LastBarrelSpawnPoint;
    }

    public void ResetRBArray()
    {
        // Fills BarrelRB from the first TotalBarrels children in order, so the clone needs at
        // least that many children.
        VariableManager.instance.BarrelRB = new Rigidbody[TheGameController.instance.TotalBarrels];

        for (int i = 0; i < VariableManager.instance.BarrelRB.Length; i++)
        {
            VariableManager.instance.BarrelRB[i] = BarrelClone.transform.GetChild(i).GetComponent<Rigidbody>();
        }
    }

    void GenerateNewLevelIndicator()
    {
        LevelIndicatorObject = Instantiate(LevelIndicatorPrefab);
        // The indicator is parented first so that the local position and the 0.05 scale are
        // relative to LevelIndicatorParent.
        LevelIndicatorObject.transform.SetParent(LevelIndicatorParent.transform);

        LevelIndicatorObject.transform.localPosition = new Vector3(LevelPosX, LevelPosY, LevelPosZ);
        LevelIndicatorObject.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);

        NumberOfLevelIndicator++;
    }
    void SetLevelIndicator()
    {
        // Colours the current indicator, then advances the index. Example with 4 materials:
        // 0,1,2,3, then 0, which makes the next CreateBarrel build a new indicator.
        LevelIndicatorObject.GetComponent<Renderer>().sharedMaterial = LevelIndicatorMaterial[LevelIndicator];
        
        if (LevelIndicator >= LevelIndicatorMaterial.Length - 1)
        {
            LevelIndicator = 0;
        }

        else
        {
            LevelIndicator++;
        }
    }

    public void DestroyBarrel(GameObject Barrel)
    {
        Destroy(Barrel);
    }

    #endregion

    #region IENUMERATORS

    IEnumerator WaitToCreateBarrel()
    {
        // The int overload waits 3, 4 or 5 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(3,6));

        // A spawn is skipped while paused, while a 3X set is active, or whenever Seconds is 0
        // (even at 1:00).
        if (VariableManager.instance.minutes >= 0 && VariableManager.instance.Seconds > 0 && !VariableManager.instance.isPaused && !VariableManager.instance.Barrel3XGenerated)
        {
            CreateBarrel();
        }

        // Restarts itself on every pass, so the loop runs until this component or its object is
        // destroyed or disabled.
        StartCoroutine(WaitToCreateBarrel());
    }

    IEnumerator DeActivateFrontPanel()
    {
        // The panels are hidden once the front panel animation has played.
        yield return new WaitForSeconds(VariableManager.instance.FrontPanelClip.length);
        VariableManager.instance.FrontPanel.SetActive(false);
        VariableManager.instance.TransparentPanel3D.SetActive(false);

        if (TheGameController.instance.LoadedScene.Equals("GamePlay_BallBased"))
        {
            CreateBall();
            VariableManager.instance.BarrelCloneGenerated = false;

            // The multiplier board is shown only above 1, and the extra-ball board shows the count
            // beyond 5.
            if (VariableManager.instance.ScoreMultiplier > 1)
            {
                VariableManager.instance.ScoreMultiplierObject.SetActive(true);
                VariableManager.instance.ScoreMultiplierText.GetComponent<TextMesh>().text = string.Empty + VariableManager.instance.ScoreMultiplier;
            }

            else
            {
                VariableManager.instance.ScoreMultiplierObject.SetActive(false);
            }

            if (TheGameController.instance.NumberOfBalls > 5)
            {
                VariableManager.instance.ExtraBallObject.SetActive(true);
                VariableManager.instance.ExtraBallInBoardText.GetComponent<TextMesh>().text = string.Empty + (TheGameController.instance.NumberOfBalls - 5);
            }

            else
            {
                VariableManager.instance.ExtraBallObject.SetActive(false);
            }
        }

        

        else
        {
            // The instruction panel opens once; the stored "Instruction" value turns from 0 to 1
            // so it is not shown again.
            if (PlayerPrefs.GetInt("Instruction") == 0)
            {
                PlayerPrefs.SetInt("Instruction", 1);
                GamePlayController.instance.OpenInstructionPanel();
            }
            CreateBarrel();
            // Timed mode spawns its first barrel at once and then starts the timed loop.
            StartCoroutine(WaitToCreateBarrel());
        }
    }

    IEnumerator LevelStartSound()
    {
        // The level start sound waits for the pause panel animation length.
        yield return new WaitForSeconds(VariableManager.instance.PausePanelAnimClip.length);
        SoundManager.instance.Sounds[8].Play();
    }

    #endregion
}
