/*
 * Game-over panel. Awake wires the restart button and subscribes to onOverGame, which fills the
 * score and best-score texts and plays a refresh animation when the best was beaten. Enabling the
 * panel plays the fade-in, and an animation event forwards to onFadeinFinished.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameOver : UI {

	[SerializeField] Button m_restartButton;
	[SerializeField] Text m_scoreText;
	[SerializeField] Text[] m_bestScoreTexts;
	[SerializeField] Animator m_anim;

	/// <summary>
	/// Starting with an empty handler means invoking it never meets null.
	/// </summary>
	public event System.Action onFadeinFinished = ()=>{};


    float lastTimeScale = 1;
    public float timeScale = 1;
	void Update()
	{
        // Time.timeScale is written only when this field changes, so values set elsewhere persist
        // in between.
        if(lastTimeScale != timeScale)
        {
            Time.timeScale = timeScale;
            lastTimeScale = timeScale;
        }
	}


	protected override void Awake () {
		base.Awake ();

		m_restartButton.onClick.AddListener (Player.instance.RestartGame);

		var player = Player.instance;
		player.onOverGame += () => {
			m_scoreText.text = "" + Player.instance.score;
			for(var i = 0; i < Player.maxBestScoreCount; i++)
			{
				if( i < m_bestScoreTexts.Length) {
					// The loop is bounded by both the text count and maxBestScoreCount; slots past
					// the recorded scores are cleared.
					m_bestScoreTexts[i].text = i < player.bestScores.Count ? player.bestScores[i] + "" : string.Empty;
				}
			}
			
			if(player.beatTheBestScore){
				m_anim.Play ("Refresh", m_anim.GetLayerIndex ("BestScores"));
			}
		};
	}
	
	void OnFadeinFinished () { // Event
		onFadeinFinished ();
	}


	void OnEnable () {
		m_anim.Play ("Fadein");
	}
}
