using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Builds each scene's objects, as plainly as the scripts allow: what they look up by name or
/// tag or hold in their inspector fields. Art, sounds and animations are blank placeholders.</summary>
public static class Scenes
{
    public static bool Build(string scene)
    {
        switch (scene)
        {
            case "MainMenu": MainMenu(); return true;
            case "Settings": Menu<SettingsBallontroller>("Sound", "Music"); return true;
            case "PlayMode": Menu<PlayModeBallController>("BallBase_PlayMode", "TimeBase_PlayMode"); return true;
            case "Confirmation": Menu<ConfirmationBallController>("Yes", "No"); return true;
            case "MoreGame": Menu<MenuBallController>("BSR", "BS3D", "BJAR", "CSD3D", "BAL", "CLRJ", "FFL", "SBMB"); return true;
            case "LoadingScene": LoadingScene(); return true;
            default: return false;
        }
    }

    #region Helpers
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (parent != null && !Engine.Objects.Contains(parent)) Engine.Template(go);
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject Prefab(string name) => Engine.Template(new GameObject(name));

    /// <summary>Adds a script with its inspector fields as Unity's serializer leaves them: strings and
    /// arrays empty.</summary>
    static T Script<T>(this GameObject go) where T : MonoBehaviour, new()
    {
        var script = go.AddComponent<T>();
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
            if (f.FieldType == typeof(string)) f.SetValue(script, "");
            else if (f.FieldType.IsArray) f.SetValue(script, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        }
        return script;
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static Material[] Materials(params string[] names) => names.Select(n => new Material(n)).ToArray();
    static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i }).ToArray();
    static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };

    static GameObject Body(this GameObject go, bool gravity = true)
    {
        go.AddComponent<Rigidbody>().useGravity = gravity;
        go.AddComponent<Collider>();
        return go;
    }

    static GameObject Look(this GameObject go, string material)
    {
        go.AddComponent<Renderer>().sharedMaterial = new Material(material);
        return go;
    }

    /// <summary>What every scene has: the camera, the game controller and the sound manager.</summary>
    static GameObject Common(GameObject soundButton = null, GameObject musicButton = null)
    {
        var camera = Make("Main Camera", 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>();
        Make("TheGameController").Script<TheGameController>();
        var sound = Make("SoundManager").Script<SoundManager>();
        sound.BGMusic = Make("BGMusic", parent: sound.gameObject).AddComponent<AudioSource>();
        sound.Sounds = Enumerable.Range(0, 16).Select(i => Make("Sounds[" + i + "]", parent: sound.gameObject).AddComponent<AudioSource>()).ToArray();
        sound.LevelCompleteClip = Clips("LevelComplete", 3);
        sound.GameOverClip = Clips("GameOver", 2);
        sound.BallThrowClip = Clips("BallThrow", 2);
        sound.WoodHitClip = Clips("WoodHit", 2);
        sound.CanHitClip = Clips("CanHit", 2);
        sound.PauseClip = Clips("Pause", 2);
        sound.InstantiateBarrelClip = Clips("BarrelAppear", 2);
        Set(sound, "SoundButton", soundButton);
        Set(sound, "MusicButton", musicButton);
        Set(sound, "SoundMaterial", Materials("SoundOff", "SoundOn"));
        Set(sound, "MusicMaterial", Materials("MusicOff", "MusicOn"));
        return camera;
    }

    static Rigidbody Target(string name, float x, float y) => Make(name, x, y, 10).Body(false).Look(name).GetComponent<Rigidbody>();

    /// <summary>A menu scene's ball spawner, its ball (the scene's ball script and MenuBallCollision),
    /// the hand hint, the floor and an obstacle.</summary>
    static Var_Manager MenuBall<TBall>() where TBall : MonoBehaviour, new()
    {
        var shared = Make("Var_Manager").Script<Var_Manager>();
        var ball = Prefab("MenuBall").Body(false).Look("Ball");
        ball.transform.position = new Vector3(0, -2, -5);
        ball.AddComponent<Animator>();
        Set(ball.Script<TBall>(), "ballAnimationClip", Clip("BallStart", 1));
        ball.Script<MenuBallCollision>();
        var spawner = Make("SpawnMenuBall").Script<SpawnMenuBall>();
        spawner.Ball = ball;
        Set(spawner, "Hand_Obj", Make("Hand", active: false));
        Set(spawner, "BackButton", Make("BackButton"));
        Make("BallFloor", 0, -5, 0).Body(false);
        Make("BallObstacle", 0, 0, 5).Body(false);
        return shared;
    }
    #endregion

    /// <summary>A menu scene: its ball and its targets in a row; the Sound and Music targets are the
    /// sound manager's buttons.</summary>
    static void Menu<TBall>(params string[] targets) where TBall : MonoBehaviour, new()
    {
        var bodies = targets.Select((name, i) => Target(name, i * 2 - targets.Length + 1, 2).gameObject).ToArray();
        Common(bodies.FirstOrDefault(b => b.name == "Sound"), bodies.FirstOrDefault(b => b.name == "Music"));
        MenuBall<TBall>();
    }

    static void LoadingScene()
    {
        Common();
        Make("LoadingController").Script<LoadingController>();
        Make("Spinner").Script<RotationController>();
    }

    static void MainMenu()
    {
        var camera = Common();
        var targets = MenuBall<MenuBallController>();
        targets.Settings = Target("Settings", -3, 2);
        targets.Play = Target("Play", 0, 2);
        targets.Exit = Target("Exit", 3, 2);
        Make("MenuController").Script<MenuController>();
        // The attract loop: a ball sent to its target and a stack, every 6 seconds.
        var attract = Make("AutoBallThrow").Script<AutoBallThrow>();
        Set(attract, "SpwanPoint", Make("AttractSpawnPoint", 0, -2, 0).transform);
        Set(attract, "PlayerPrefab", Prefab("AttractBall").Body().Look("Ball"));
        Set(attract, "TargetPoint", Make("AttractTarget", 0, 1, 20));
        var stack = Prefab("AttractStack");
        for (int i = 0; i < 3; i++) Make("Can" + (i + 1), i - 1, 0, 20, stack).Body().Look("Can");
        Set(attract, "BarrelsPrefab", stack);
        Set(attract, "BarrleTarget", Make("AttractStackPoint", 0, 0, 20));
        Set(attract, "_Camera_anim", camera.GetComponent<Animator>());
        var cameraMove = camera.Script<CameraMove>();
        Set(cameraMove, "FocusPlayerThrow", Make("FocusPlayerThrow"));
        Set(cameraMove, "barrale", Make("AttractBarrel", 0, 0, 20));
    }
}
