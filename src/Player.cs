using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game itself: a game starts at the first steering input, the car drives on and turns by
/// turnAxis, and the game is over when hp runs out or the car drops in water.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player instance;

    public const int maxBestScoreCount = 3;

    /// <summary>
    /// Kept for the life of the app, so the best scores outlive a level load.
    /// </summary>
    static List<int> s_bestScores = new List<int>();

    public UIManager uiManager;
    [SerializeField] Car m_car;
    /// <summary>
    /// Below the chopper's top speed of 1 unit per second, so it can catch up.
    /// </summary>
    [SerializeField] float m_speed = 0.5f;
    [SerializeField] float m_turnSpeed = 90;

    /// <summary>
    /// 5 is full health; the HUD's vignette reads it that way.
    /// </summary>
    public float hp = 5;
    public int score;
    public int money;
    public float turnAxis;
    public bool beatTheBestScore;

    public event Action onStartGame = () => {};
    public event Action onOverGame = () => {};

    bool started;
    bool over;
    float playTime;

    public Transform carTsm
    {
        get
        {
            return m_car.tsm;
        }
    }

    /// <summary>
    /// Highest first, at most maxBestScoreCount.
    /// </summary>
    public List<int> bestScores
    {
        get
        {
            return s_bestScores;
        }
    }

    public int bestScore
    {
        get
        {
            return bestScores.Count > 0 ? bestScores[0] : 0;
        }
    }

    void Awake()
    {
        instance = this;
        m_car.onDropInWater += OverGame;
    }

    void Start()
    {
        // The screen starts shown so that its Awake subscribes to onOverGame.
        uiManager.GetUI<UIGameOver>().active = false;
    }

    void Update()
    {
        if (over)
            return;

        if (hp <= 0)
        {
            OverGame();
            return;
        }

        if (!started)
        {
            if (turnAxis == 0)
                return;

            started = true;
            onStartGame();
        }

        playTime += Time.deltaTime;
        score = (int)playTime;
        carTsm.rotation = Quaternion.Euler(0, turnAxis * m_turnSpeed * Time.deltaTime, 0) * carTsm.rotation;
        carTsm.position += carTsm.forward * m_speed * Time.deltaTime;
    }

    void OverGame()
    {
        if (over)
            return;

        over = true;
        beatTheBestScore = score > bestScore;
        bestScores.Add(score);
        bestScores.Sort((a, b) => b.CompareTo(a));
        if (bestScores.Count > maxBestScoreCount)
            bestScores.RemoveAt(maxBestScoreCount);

        uiManager.GetUI<UIGameOver>().active = true;
        onOverGame();
    }

    public void RestartGame()
    {
        Application.LoadLevel(0);
    }

    public void Pause()
    {
        Time.timeScale = Time.timeScale == 0 ? 1 : 0;
    }
}
