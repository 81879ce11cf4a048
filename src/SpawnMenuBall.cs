/*
 * Scene singleton that keeps the current menu ball: it spawns one at start and another each time a
 * throw calls Ins_ball. It shows the hand hint if no throw has been armed eight seconds after
 * start, and throwing hides the hint. Escape returns to the main menu from any other scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpawnMenuBall : MonoBehaviour
{
    #region Necessary_Variables

    [SerializeField]
    private GameObject Hand_Obj;
    [SerializeField]
    private GameObject BackButton;

    [HideInInspector]
    public GameObject CurrentPlayer;

    public static SpawnMenuBall instance;

    public GameObject Ball;
    #endregion

    #region Awake_Methods
    void Awake()
    {
        // Assigned in Awake so other scripts can reach it; with several instances, the last one
        // awakened wins.
        instance = this;
    }
    #endregion Awake_Methods

    #region Start_Methods
    void Start()
    {
        Ins_ball();
        StartCoroutine(StartInstruction());
    }
    #endregion Start_Methods

    #region Update_Methods
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!SceneManager.GetActiveScene().name.Equals("MainMenu"))
            {
                SoundManager.instance.Sounds[0].Play();
                Back();
            }
        }
    }
    #endregion Update_Methods

    #region Back_Button
    public void Back()
    {
        SoundManager.instance.Sounds[0].Play();
        SceneManager.LoadSceneAsync("MainMenu");
    }
    #endregion

    #region Instantiate_Object
    public void Ins_ball()
    {
        // Each call overwrites CurrentPlayer without destroying the previous ball, so the thrown
        // ball keeps flying on its own.
        CurrentPlayer = Instantiate(Ball);
    }
    #endregion

    #region Instruction_Method
    public void StopInstruction()
    {
        Hand_Obj.SetActive(false);
    }

    IEnumerator StartInstruction()
    {
        // ThrowStarted is checked once, eight seconds in; if a throw was armed by then, the hint
        // is never shown.
        yield return new WaitForSeconds(8);
        if (!Var_Manager.instance.ThrowStarted)
        {
            Hand_Obj.SetActive(true);
        }
    }
    #endregion

}
