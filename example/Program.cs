// The start: does the Unity player's part for the game. It builds what the game's scene file would hold,
// runs frames and turns typed lines into touches and clicks. No game rules live here.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>What the game's scene file holds, built anew at each load of level 0.</summary>
public class Scene
{
    public static Scene current;
    public Player player;
    public Car car;
    public BoxCollider carCollider;
    public PointerEventListener left, right;
    public Text score, money, overScore;
    public Text[] bestScores;
    public Image vignette;
    public RectTransform turnHint;
    public Button pause, restart, leaderboard;
    public UIGameOver gameOver;
    public Animator animator;
    public PoliceChopper chopper;
    public ParticleSystem gun;
    public AudioSource gunAudio;

    /// <summary>Registers the builder as level 0 and the host's one rule, then loads the level.</summary>
    public static void Load()
    {
        Host.Level(0, Build);
        Host.rules -= Hit;
        Host.rules += Hit;
        Application.LoadLevel(0);
    }

    /// <summary>The engine's rule: while the gun emits and time runs, a particle hits the car's enabled collider each frame.</summary>
    static void Hit()
    {
        var s = current;
        if (s.gun && s.gun.enableEmission && s.carCollider.enabled && Time.deltaTime > 0)
            Host.ParticleHit(s.gun, s.carCollider);
    }

    static T Make<T>(string name, Component parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        if (parent)
            go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static void Build()
    {
        var s = current = new Scene();
        s.player = Make<Player>("Player");
        s.player.money = 1500;
        s.car = Make<Car>("Car");
        s.car.gameObject.tag = "Player";
        s.carCollider = s.car.gameObject.AddComponent<BoxCollider>();
        var referer = s.car.gameObject.AddComponent<ColliderAttachmentReferer>();
        Host.Set(referer, "m_collider", s.carCollider);
        Host.Set(referer, "m_attachment", s.player);
        Host.Set(s.player, "m_car", s.car);

        var ui = s.player.uiManager = Make<UIManager>("UI");
        var hud = Make<UIHUD>("HUD", ui);
        Host.Set(hud, "m_scoreText", s.score = Make<Text>("Score", hud));
        Host.Set(hud, "m_moneyText", s.money = Make<Text>("Money", hud));
        Host.Set(hud, "m_vignette", s.vignette = Make<Image>("Vignette", hud));
        Host.Set(hud, "m_leftControlListener", s.left = Make<PointerEventListener>("Left", hud));
        Host.Set(hud, "m_rightControlListener", s.right = Make<PointerEventListener>("Right", hud));
        Host.Set(hud, "m_turnHint", s.turnHint = Make<RectTransform>("TurnHint", hud));
        Host.Set(hud, "m_pauseButton", s.pause = Make<Button>("Pause", hud));

        s.gameOver = Make<UIGameOver>("GameOver", ui);
        s.animator = s.gameOver.gameObject.AddComponent<Animator>();
        s.animator.layers = new[] { "Base Layer", "BestScores" };
        s.animator.events["Fadein"] = "OnFadeinFinished";
        Host.Set(s.gameOver, "m_anim", s.animator);
        Host.Set(s.gameOver, "m_restartButton", s.restart = Make<Button>("Restart", s.gameOver));
        Host.Set(s.gameOver, "m_scoreText", s.overScore = Make<Text>("Score", s.gameOver));
        s.bestScores = Enumerable.Range(1, 3).Select(i => Make<Text>("BestScore" + i, s.gameOver)).ToArray();
        Host.Set(s.gameOver, "m_bestScoreTexts", s.bestScores);
        s.leaderboard = Make<Button>("Leaderboard", s.gameOver);
        s.leaderboard.gameObject.AddComponent<ButtonLeaderboard>();

        Make<AdsLauncher>("AdsLauncher");

        s.chopper = Make<PoliceChopper>("PoliceChopper");
        s.chopper.transform.position = new Vector3(0, 3, -10);
        Host.Set(s.chopper, "m_rb", s.chopper.gameObject.AddComponent<Rigidbody>());
        Host.Set(s.chopper, "m_gunPS", s.gun = Make<ParticleSystem>("Gun", s.chopper));
        Host.Set(s.chopper, "m_gunAudio", s.gunAudio = s.gun.gameObject.AddComponent<AudioSource>());

        Make<SetTargetFrameRateOnAwake>("SetTargetFrameRateOnAwake");
    }
}

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Host.Frame();
        Console.WriteLine("commands: left, right, release, pause, restart, leaderboard, wait S");
        Print();
        string line;
        while ((line = Console.ReadLine()?.Trim()) != null)
        {
            if (line.Length == 0)
                continue;
            Command(line);
            Print();
        }
    }

    /// <summary>One typed line: a touch or a click, then a frame; or S seconds of frames.</summary>
    public static void Command(string line)
    {
        var s = Scene.current;
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        switch (words[0])
        {
            case "left":
                s.left.OnPointerDown(new PointerEventData());
                break;
            case "right":
                s.right.OnPointerDown(new PointerEventData());
                break;
            case "release":
                s.left.OnPointerUp(new PointerEventData());
                s.right.OnPointerUp(new PointerEventData());
                break;
            case "pause":
                Click(s.pause, "pause");
                break;
            case "restart":
                Click(s.restart, "restart");
                break;
            case "leaderboard":
                Click(s.leaderboard, "leaderboard");
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                Host.Run(seconds);
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        Host.Frame();
    }

    static void Click(Button button, string name)
    {
        if (button.gameObject.activeInHierarchy)
            button.onClick.Invoke();
        else
            Console.WriteLine("the " + name + " button is not on screen");
    }

    /// <summary>What the screens show.</summary>
    static void Print()
    {
        var s = Scene.current;
        var toCar = s.car.transform.position - s.chopper.transform.position;
        toCar.y = 0;
        Console.WriteLine($"HUD: score {s.score.text}, money {s.money.text}, vignette {s.vignette.color.a:0.00}, " +
            $"turn hint {(s.turnHint.gameObject.activeSelf ? "shown" : "gone")}, {(Time.timeScale == 0 ? "paused" : "running")}; " +
            $"chopper {toCar.magnitude:0.0} away, gun {(s.gun.enableEmission ? "firing" : "silent")}");
        if (s.gameOver.active)
            Console.WriteLine($"GameOver: score {s.overScore.text}, best [{string.Join("] [", s.bestScores.Select(t => t.text))}], " +
                $"animator {string.Join(", ", s.animator.states.Select(p => s.animator.layers[p.Key] + ": " + p.Value))}");
    }
}
