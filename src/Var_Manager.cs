/*
 * Scene singleton holding the shared ThrowStarted flag and the Settings, Play and Exit button
 * rigidbodies, which the menu scripts read and modify.
 */
using UnityEngine;

public class Var_Manager : MonoBehaviour
{
    public static Var_Manager instance;

    [HideInInspector]
    public bool ThrowStarted;
    public Rigidbody Settings;
    public Rigidbody Play;
    public Rigidbody Exit;

    void Awake()
    {
        instance = this;
    }
}
