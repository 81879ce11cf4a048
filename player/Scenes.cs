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
            case "GamePlay_BallBased": GamePlay(false); return true;
            case "GamePlay_TimeBased": GamePlay(true); return true;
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
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(Engine.Serialized))
        {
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

    static GameObject Text(string name, GameObject parent = null, bool active = true)
    {
        var go = Make(name, parent: parent, active: active);
        go.AddComponent<TextMesh>();
        return go;
    }

    static GameObject Panel(string name, GameObject parent = null)
    {
        var panel = Make(name, parent: parent, active: false);
        panel.AddComponent<Animator>();
        return panel;
    }

    static GameObject Button(string name, GameObject parent = null)
    {
        var button = Make(name, parent: parent).Look(name);
        button.AddComponent<Collider>();
        button.Script<PointBoardController>();
        return button;
    }

    /// <summary>A ball-mode stack: its cans (named Can..., listed first), one of them special, and a shelf.</summary>
    static GameObject Stack(int number, string special)
    {
        var stack = Prefab("Stack" + number);
        string[] cans = { "Can1", "Can2", special ?? "Can3" };
        for (int i = 0; i < cans.Length; i++)
        {
            var can = Make(cans[i], i - 1, 0, 20, stack).Body().Look("Can");
            can.Script<HitController>();
            can.Script<RBController>();
            if (special == "CanExtraBall" && i == 2) can.Script<ExtraBallCanHitController>();
            if (special == "CanBlast" && i == 2) can.tag = "BlastBarrel";
        }
        Make("Shelf", 0, -1, 20, stack);
        return stack;
    }

    /// <summary>A timed-mode barrel worth score, spinning, with a pickup script or none.</summary>
    static GameObject Barrel(string name, int score, Type pickup = null)
    {
        var barrel = Prefab(name).Body().Look(name);
        barrel.Script<HitController>().Score = score;
        barrel.Script<RandomRotation>();
        if (pickup != null) barrel.AddComponent(pickup);
        return barrel;
    }

    static void GamePlay(bool timed)
    {
        // The board's 3D buttons; Pause sits under a body that the pause panel pushes.
        var board = Make("PauseBoard", 0, 4, 10).Body(false);
        var pause = Button("Pause", board);
        var sound = Button("Sound", board);
        var music = Button("Music", board);
        foreach (var name in new[] { "Restart", "Information", "Back" }) Button(name, board);
        Common(sound, music);

        var shared = Make("VariableManager").Script<VariableManager>();
        shared.ScoreText = Text("Score");
        shared.HighScoreText = Text("HighScore");
        shared.ScoreMultiplierObject = Make("Multiplier", active: false);
        shared.ScoreMultiplierText = Text("MultiplierText", shared.ScoreMultiplierObject);
        shared.ExtraBallObject = Make("ExtraBalls", active: false);
        shared.ExtraBallInBoardText = Text("ExtraBallCount", shared.ExtraBallObject);
        shared.FrontPanel = Make("FrontPanel", active: false);
        shared.LeftBalls = Make("LeftBalls").Look("LeftBalls");
        shared.NewRecord = Make("NewRecord", active: false);
        shared.LeftBallMaterial = Materials("LeftBalls0", "LeftBalls1", "LeftBalls2", "LeftBalls3", "LeftBalls4", "LeftBalls5");
        shared.ExtraBallParticle = Prefab("ExtraBallParticle");
        shared.BlastBarrelParticle = Prefab("BlastParticle");
        shared.BlastObject = Prefab("BlastObject");
        shared.BlastObject.AddComponent<SphereCollider>();
        shared.BlastObject.Script<BlastBarrel>();
        shared.CylinderParticle = Prefab("CanHitParticle");
        shared.ExtraBallText = Prefab("PlusOneBall");
        shared.ExtraTimeText = Prefab("PlusFiveSeconds");
        shared._5MinusText = Prefab("MinusFiveSeconds");
        shared.TimeUpText = Prefab("TimeUpText");
        shared._3XBarrel = Prefab("ThreeBarrelsEffect");
        shared.FloatingPlus5 = Prefab("PlusFive");
        shared.ExtraBallMaterial = new Material("ExtraBallCanUsed");
        shared.Hand_Obj = Make("Hand", active: false);
        shared.FrontPanel3D = Make("FrontPanel3D", active: false);
        shared.TransparentPanel3D = Make("TransparentPanel3D", active: false);
        shared.PausePanelAnimator = Make("PausePanel").AddComponent<Animator>();
        shared.PausePanelAnimClip = Clip("PausePanelIn", 1);
        shared.FrontPanelClip = Clip("FrontPanel", 1);
        shared.Pause = new Material("Pause");
        shared.Resume = new Material("Resume");
        if (timed) shared.TimerText = Text("Timer").GetComponent<TextMesh>();

        var play = Make("GamePlayController").Script<GamePlayController>();
        var gameOver = Panel("GameOverPanel");
        var useExtraBall = Panel("UseExtraBall", gameOver);
        Set(play, "GameOverPanel", gameOver);
        Set(play, "UseExtraBallButton", useExtraBall);
        Set(play, "GOPPanelAnimator", gameOver.GetComponent<Animator>());
        Set(play, "TryAgainTextAnimator", Make("TryAgainText", parent: gameOver).AddComponent<Animator>());
        Set(play, "UseExtraBallTextAnimator", useExtraBall.GetComponent<Animator>());
        Set(play, "BackAnimator", Make("BackButton", parent: gameOver).AddComponent<Animator>());
        Set(play, "GOPClip", Clip("TryAgainPanelOut", 1));
        play.PauseButton = pause;
        Set(play, "Exit_FronPanel", Make("ExitFrontPanel", active: false));
        Set(play, "Confirmation", Panel("Confirmation"));
        var instructions = Panel("InstructionPanel");
        Set(play, "InstructionPanel", instructions);
        Set(play, "InstructionBlurPanel", Make("InstructionBlurPanel", active: false));
        Set(play, "InstructionBoard", Make("InstructionBoard", parent: instructions).Body(false));
        foreach (var name in new[] { "Next", "Previous", "OK" }) Button(name, instructions);
        Set(play, "instructions", Enumerable.Range(1, 5).Select(i => Make("Instruction" + i, parent: instructions, active: false)).ToArray());
        Set(play, "instructionText", Enumerable.Range(1, 5).Select(i => Text("InstructionText" + i, instructions, false)).ToArray());
        Set(play, "StageClearPanel", Panel("StageClearPanel"));

        var spawn = Make("SpawnController").Script<SpawnController>();
        var ball = Prefab("Ball").Body(false).Look("Ball");
        ball.tag = "Player";
        ball.transform.position = new Vector3(0, -2, -5);
        ball.AddComponent<Animator>();
        var ballScript = ball.Script<BallController>();
        Set(ballScript, "Player", ball);
        Set(ballScript, "TargetPoint", Make("BallTarget", 0, 0, 20).transform);
        ball.Script<BlastBarrel>();
        ball.Script<RBController>();
        spawn.BallPrefab = ball;
        spawn.LevelIndicatorPrefab = Prefab("LevelIndicator").Look("Level");
        spawn.LevelIndicatorParent = Make("LevelIndicators", 0, 3, 10);
        spawn.LevelIndicatorMaterial = Materials("Level1", "Level2", "Level3", "Level4", "Level5");
        spawn.BarrelsPrefab = new[] { Stack(1, "CanExtraBall"), Stack(2, "CanBlast"), Stack(3, null) };
        spawn.NormalBarrelPrefab = Barrel("TimelyBarrel_Regular", 1);
        spawn.BonusBarrelPrefab_TimeBased = new[]
        {
            Barrel("ExtraTimeBarrel", 1, typeof(ExtraTime)), Barrel("MinusTimeBarrel", 1, typeof(MinusTime)),
            Barrel("TimeUpBarrel", 1, typeof(TimeUp)), Barrel("Barrel3x", 1, typeof(Barrel_3x)),
        };
        spawn.Barrels_3x = Barrel("TimelyBarrel_Regular_3x", 5);
        Set(spawn, "FinalBallMaterial", new Material("FinalBall"));
        Set(spawn, "NormalBallMaterial", new Material("Ball"));
        Set(spawn, "TimeGPBallMaterial", new Material("TimeBall"));
        Set(spawn, "BarrelSpawnPoint", Enumerable.Range(1, 4).Select(i => Make("SpawnPoint" + i, i * 2 - 5, 0, 20)).ToArray());
        Set(spawn, "SmokeEffect", Prefab("Smoke"));
        Make("BallSpeedManager").Script<BallSpeedManager>();
        if (timed) Make("TimeController").Script<TimeController>();

        // What balls and cans touch.
        Make("BallStop", 0, -2, -4).AddComponent<Collider>().tag = "BallStop";
        Make("ScoreFloor", 0, -3, 20).AddComponent<Collider>().tag = "ScoreFloor";
        Make("BackWall", 0, 0, 30).Body(false).Script<BallCollision>();
        Make("Wall", 4, 0, 20).Body(false).tag = "Wall";
        var scoreBoard = Make("ScoreBoard", 0, 3, 10);
        scoreBoard.AddComponent<Animator>();
        scoreBoard.Script<AnimationController>();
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
