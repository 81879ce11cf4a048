/*
 * Runs the gameplay scene's overlays and flow: the pause panel, the exit confirmation, the
 * instruction pages, stage clear, game over and reuse of saved extra balls. Shared state lives in
 * VariableManager flags (isPaused, IsGameOver, IsStageClear, IsConfirmationOpened,
 * IsPausePanelOpened), which other scripts read, and in TheGameController, which holds the scene
 * name, the ball count and the saved scores. Pausing and the confirmation both freeze each
 * RBController in PausableObjs, so FindPausableObjects has to fill that array before they can
 * freeze anything. Closing an overlay plays an out animation, and a coroutine finishes the state
 * change after a fixed wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePlayController : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so scripts such as HitController reach the controller of the current
    /// scene through it.
    /// </summary>
    public static GamePlayController instance;

    [SerializeField]
    GameObject GameOverPanel;
    [SerializeField]
    GameObject UseExtraBallButton;
    /// <summary>
    /// Saved extra balls, read in Start for the ball-based mode only. CloseGOP decrements the count
    /// and writes it back.
    /// </summary>
    int availableExtraBalls;
    [SerializeField]
    Animator GOPPanelAnimator, TryAgainTextAnimator, UseExtraBallTextAnimator, BackAnimator;
    [SerializeField]
    AnimationClip GOPClip;

    public GameObject PauseButton;
    
    [SerializeField]
    GameObject Exit_FronPanel;
    [SerializeField]
    GameObject Confirmation;
    /// <summary>
    /// Records whether the confirmation is open, so the next Escape press closes it instead of
    /// opening it again.
    /// </summary>
    bool isEscPressed;

    /// <summary>
    /// Index of the instruction page on show; NextInstruction and PreviousInstruction wrap it
    /// within 0 to 4.
    /// </summary>
    int instructionCount;
    [SerializeField]
    GameObject InstructionPanel, InstructionBlurPanel, InstructionBoard;
    [SerializeField]
    GameObject[] instructions, instructionText;

    [SerializeField]
    GameObject StageClearPanel;

    private void Awake()
	{
        instance = this;
	}

    void Start()
    {
        VariableManager.instance.isPaused = false;
        isEscPressed = false;
        VariableManager.instance.ScoreText.GetComponent<TextMesh>().text = "" + 0;
        if (TheGameController.instance.LoadedScene.Equals("GamePlay_TimeBased"))
        {
            // Time-based mode runs at double time scale; BackToMainMenu sets it back to 1.
            Time.timeScale = 2f;
        }
        if (TheGameController.instance.LoadedScene.Equals("GamePlay_BallBased"))
        {
            // The remaining-balls indicator takes the material whose index equals the current ball
            // count.
            VariableManager.instance.LeftBalls.GetComponent<Renderer>().sharedMaterial = VariableManager.instance.LeftBallMaterial[TheGameController.instance.NumberOfBalls];
            VariableManager.instance.HighScoreText.GetComponent<TextMesh>().text = "" + TheGameController.instance.GetHighScoreBallBased();
            VariableManager.instance.usingExtraBall = false;
            availableExtraBalls = TheGameController.instance.GetExtraBall();
            // After 8 seconds StartInstruction shows the hand hint, but only if no throw has
            // started.
            StartCoroutine(StartInstruction());
			
        }
        else if(TheGameController.instance.LoadedScene.Equals("GamePlay_TimeBased"))
        {
            VariableManager.instance.HighScoreText.GetComponent<TextMesh>().text = "" + TheGameController.instance.GetHighScoreTimeBased();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SoundManager.instance.Sounds[1].Play();
            // The click sound plays on every Escape press, but the confirmation toggles only while
            // neither the game-over panel nor the stage-clear panel is showing.
            if (!VariableManager.instance.IsGameOver && !VariableManager.instance.IsStageClear)
            {
                if (!isEscPressed)
                {
                    isEscPressed = true;
                    LoadConfirmation();
                }
                else
                {
                    isEscPressed = false;
                    CancelLoadingMenu();
                }
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // When the platform pauses the app, the pause panel opens, unless game over, stage clear
        // or the confirmation already covers the screen.
        if(pauseStatus && !VariableManager.instance.IsGameOver && !VariableManager.instance.IsStageClear && !VariableManager.instance.IsConfirmationOpened)
        {
            PauseGame(PauseButton);
        }
    }

    public IEnumerator WaitToFindPauseObjects()
    {
        yield return new WaitForSeconds(0.1f);
        FindPausableObjects();
    }

    public void FindPausableObjects()
    {
        // A snapshot of the objects: ones created later are not frozen until this runs again,
        // which is why HitController calls it before a stage clear.
        VariableManager.instance.PausableObjs = FindObjectsOfType<RBController>();
    }

    #region Confimation_Menu
    public void LoadConfirmation()
    {
        if (VariableManager.instance.IsPausePanelOpened)
        {
            // ResumeGame unfreezes the bodies, and the loop below freezes them again, so the
            // confirmation takes over the pause.
            ResumeGame(PauseButton);
        }
        // Also set here because a button can open the confirmation, not only Escape, so the next
        // Escape press still closes it.
        isEscPressed = true;
        VariableManager.instance.isPaused = true;
        VariableManager.instance.IsConfirmationOpened = true;
        Exit_FronPanel.SetActive(true);
        VariableManager.instance.TransparentPanel3D.SetActive(true);
        Confirmation.SetActive(true);
        foreach (RBController t in VariableManager.instance.PausableObjs)
        {
            t.FreezeRB();
        }
    }

    public void OpenInstructionPanel()
    {
        VariableManager.instance.isPaused = true;
        InstructionPanel.SetActive(true);
        // Each time a page shows, the board gets the same fixed velocity of (5, 5, 5); the pause
        // button's parent gets it too in BlurEffect.
        InstructionBoard.GetComponent<Rigidbody>().velocity = new Vector3(5f, 5f, 5f);
        InstructionBlurPanel.SetActive(true);
        instructionCount = 0;
        // The panel always opens on page 0, whatever page was last seen.
        instructions[instructionCount].SetActive(true);
        instructionText[instructionCount].SetActive(true);
        SoundManager.instance.Sounds[11].PlayOneShot(SoundManager.instance.PauseClip[0]);
    }

    public void CloseInstructionPanel()
    {
        InstructionBlurPanel.SetActive(false);
        // Only the current page needs hiding, because Next and Previous leave only one page
        // active.
        instructions[instructionCount].SetActive(false);
        instructionText[instructionCount].SetActive(false);
        InstructionPanel.GetComponent<Animator>().Play("MainInstructionPanelOut");
        SoundManager.instance.Sounds[1].Play();
        SoundManager.instance.Sounds[11].PlayOneShot(SoundManager.instance.PauseClip[1]);
        // isPaused stays true until WaitToCloseInstructionPanel clears it one second later, while
        // the out animation plays.
        StartCoroutine(WaitToCloseInstructionPanel());
    }

    public void CancelLoadingMenu()
    {
        isEscPressed = false;
        VariableManager.instance.IsConfirmationOpened = false;
        SoundManager.instance.Sounds[1].Play();
        Confirmation.GetComponent<Animator>().Play("ConfirmationOut");
        // Clearing isPaused, hiding the panels and unfreezing the bodies all wait 0.5 seconds, so
        // the ConfirmationOut animation can play first.
        StartCoroutine(DisableButtons());
    }

    IEnumerator WaitToCloseInstructionPanel()
    {
        yield return new WaitForSeconds(1f);
        VariableManager.instance.isPaused = false;
        InstructionPanel.SetActive(false);
    }

    IEnumerator DisableButtons()
    {
        yield return new WaitForSeconds(0.5f);
        VariableManager.instance.isPaused = false;
        Confirmation.SetActive(false);
        Exit_FronPanel.SetActive(false);
        VariableManager.instance.TransparentPanel3D.SetActive(false);
        foreach (RBController t in VariableManager.instance.PausableObjs)
        {
            t.UnfreezeRB();
        }
    }
    #endregion

    #region Pause_Menu
    public void PauseGame(GameObject current)
    {
        VariableManager.instance.PausePanelAnimator.Play("PausePanelIn");
        // Renaming the button and swapping its material turn it into the resume control;
        // ResumeGame reverses both.
        current.name = "Resume";
        VariableManager.instance.IsPausePanelOpened = true;
        current.GetComponent<Renderer>().sharedMaterial = VariableManager.instance.Resume;
        SoundManager.instance.Sounds[11].PlayOneShot(SoundManager.instance.PauseClip[0]);
        // FrontPanel3D turns on after half the pause clip's length, but on resume it turns off
        // only after the full length. For example, a 1 second clip gives 0.5 seconds on pause and
        // 1 second on resume.
        StartCoroutine(BlurEffect(true, VariableManager.instance.PausePanelAnimClip.length / 2, current));
        VariableManager.instance.isPaused = true;
        foreach (RBController t in VariableManager.instance.PausableObjs)
        {
            t.FreezeRB();
        }
    }

    public void ResumeGame(GameObject current)
    {
        VariableManager.instance.PausePanelAnimator.Play("PausePanelOut");
        current.name = "Pause";
        VariableManager.instance.IsPausePanelOpened = false;
        current.GetComponent<Renderer>().sharedMaterial = VariableManager.instance.Pause;
        SoundManager.instance.Sounds[11].PlayOneShot(SoundManager.instance.PauseClip[1]);
        StartCoroutine(BlurEffect(false, VariableManager.instance.PausePanelAnimClip.length, current));
        VariableManager.instance.isPaused = false;
        foreach (RBController t in VariableManager.instance.PausableObjs)
        {
            t.UnfreezeRB();
        }
    }

    IEnumerator BlurEffect(bool flag, float _wait, GameObject current)
    {
        yield return new WaitForSeconds(_wait);
        VariableManager.instance.FrontPanel3D.SetActive(flag);
        if (flag)
        {
            // Only on showing, the button's parent Rigidbody gets a kick of (5, 5, 5), so the
            // object passed in needs a parent with a Rigidbody.
            current.transform.parent.GetComponent<Rigidbody>().velocity = new Vector3(5f, 5f, 5f);
        }
    }
    #endregion

    #region BottomMenu
    public void RestartGame()
    {
        // These counters live in TheGameController and so outlive the scene; they are reset to a
        // fresh run of five balls before the reload.
        TheGameController.instance.BarrelPrefabCount = 0;
        TheGameController.instance.NumberOfBalls = 5;
        TheGameController.instance.NumberOfBarrels = 0;
        SceneManager.LoadScene(TheGameController.instance.LoadedScene);
        // LoadScene finishes its switch in the next frame, so this object still exists to play the
        // sound.
        SoundManager.instance.Sounds[1].Play();
    }
    #endregion

    #region StageClear
    public void StageClear()
    {
        if(VariableManager.instance.IsPausePanelOpened)
        {
            // An open pause panel is closed first, so its frozen bodies are released before the
            // stage-clear panel shows.
            ResumeGame(PauseButton);
        }
        StageClearPanel.SetActive(true);
        VariableManager.instance.IsStageClear = true;
        VariableManager.instance.TransparentPanel3D.SetActive(true);
        // GameOver also calls SeeAd with the same one-second delay.
        Invoke("SeeAd", 1f);
    }

    public void SeeAd()
    {
        InterstitialAdForNextLevel.instance.ShowInterstitial(0);
    }

    public void LoadNextStage()
    {
        StageClearPanel.GetComponent<Animator>().Play("LevelOut");
        StartCoroutine(WaitToCloseStagePanel());
    }

    IEnumerator WaitToCloseStagePanel()
    {
        yield return new WaitForSeconds(1f);
        VariableManager.instance.IsStageClear = false;
        StageClearPanel.SetActive(false);
        VariableManager.instance.TransparentPanel3D.SetActive(false);
        // Once the stage panel is gone, SpawnController builds the next set of barrels.
        SpawnController.instance.CreateBarrel();
    }
    #endregion
    #region GameOver
    public void GameOver()
    {
        if (TheGameController.instance.LoadedScene.Equals("GamePlay_TimeBased"))
        {
            // In time mode the current ball gets a forward force of 175 when the round ends.
            VariableManager.instance.CurrentPlayer.GetComponent<Rigidbody>().AddForce(Vector3.forward * 175f);
        }
        VariableManager.instance.IsGameOver = true;
        // Random.Range with int arguments excludes the upper bound, so any index from 0 to Length
        // - 1 can be picked.
        SoundManager.instance.Sounds[6].PlayOneShot(SoundManager.instance.GameOverClip[Random.Range(0, SoundManager.instance.GameOverClip.Length)]);
        VariableManager.instance.TransparentPanel3D.SetActive(true);
        GameOverPanel.SetActive(true);
        // The reuse button shows only when at least one saved extra ball is left.
        if (availableExtraBalls > 0)
        {
            UseExtraBallButton.SetActive(true);
        }
        else
        {
            UseExtraBallButton.SetActive(false);
        }
        Invoke("SeeAd", 1f);
    }

    public void UseExtraBall()
    {
        VariableManager.instance.usingExtraBall = true;
        GOPPanelAnimator.Play("TryAgainPanelOut");
        TryAgainTextAnimator.Play("TryAgainTextOut");
        UseExtraBallTextAnimator.Play("UseExtraBallOut");
        BackAnimator.Play("BackOut");
        // CloseGOP waits one GOPClip length so the four out animations above can finish.
        StartCoroutine(CloseGOP());
    }

    public void Back()
    {
        SoundManager.instance.Sounds[1].Play();
        BackToMainMenu();
    }

    public void BackToMainMenu()
    {
        // Resets the double time scale that time mode may have set, along with the pause flag,
        // before leaving.
        Time.timeScale = 1f;
        VariableManager.instance.isPaused = false;
        SceneManager.LoadScene("MainMenu");
        TheGameController.instance.BarrelPrefabCount = 0;
    }
    #endregion

    #region Ball/Tutorial Section
    public void NextInstruction()
    {
        InstructionBoard.GetComponent<Rigidbody>().velocity = new Vector3(5f, 5f, 5f);
        // Wraps forward from 4 to 0, which assumes five pages. The loop then shows only the page
        // at instructionCount, and it reads instructionText at each index of instructions.
        if (instructionCount < 4)
        {
            instructionCount++;
        }
        else
        {
            instructionCount = 0;
        }
        for (int i = 0; i < instructions.Length; i++)
        {
            if (i == instructionCount)
            {
                instructions[i].SetActive(true);
                instructionText[i].SetActive(true);
            }
            else
            {
                instructions[i].SetActive(false);
                instructionText[i].SetActive(false);
            }
        }
    }

    public void PreviousInstruction()
    {
        InstructionBoard.GetComponent<Rigidbody>().velocity = new Vector3(5f, 5f, 5f);
        if (instructionCount > 0)
        {
            instructionCount--;
        }
        else
        {
            // Wraps backward from 0 to 4, mirroring NextInstruction.
            instructionCount = 4;
        }
        for (int i = 0; i < instructions.Length; i++)
        {
            if (i == instructionCount)
            {
                instructions[i].SetActive(true);
                instructionText[i].SetActive(true);
            }
            else
            {
                instructions[i].SetActive(false);
                instructionText[i].SetActive(false);
            }
        }
    }

    IEnumerator StartInstruction()
    {
        yield return new WaitForSeconds(8f);
        // The hand hint appears only if the player has neither started a throw nor thrown the
        // first ball within 8 seconds.
        if(!BallController.instance.ThrowStarted && !VariableManager.instance.FirstBallThrown)
        {
            VariableManager.instance.Hand_Obj.SetActive(true);
        }
    }

    IEnumerator CloseGOP()
    {
        yield return new WaitForSeconds(GOPClip.length);
        // Resumes play after game over with one more ball. For example, 0 balls and 2 saved become
        // 1 ball and 1 saved; the saved count is stored, the indicator switches to material 1 and
        // a new ball spawns.
        VariableManager.instance.IsGameOver = false;
        GameOverPanel.SetActive(false);
        TheGameController.instance.NumberOfBalls++;
        availableExtraBalls--;
        TheGameController.instance.SetExtraBall(availableExtraBalls);
        VariableManager.instance.LeftBalls.GetComponent<Renderer>().sharedMaterial = VariableManager.instance.LeftBallMaterial[TheGameController.instance.NumberOfBalls];
        SpawnController.instance.CreateBall();
        VariableManager.instance.TransparentPanel3D.SetActive(false);
    }
    #endregion
}
