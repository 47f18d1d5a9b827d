/*
 * HUD panel. Pressing the left or right control area sets the player's turnAxis to -1 or 1, and
 * releasing sets 0. The pause button calls Player.Pause, and the turn hint stays visible until the
 * game starts. Update refreshes score, money and a vignette whose opacity grows as hp drops.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHUD : UI {

	[SerializeField] Text m_scoreText;
	[SerializeField] Text m_moneyText;
	[SerializeField] Image m_vignette;
	[SerializeField] PointerEventListener m_leftControlListener;
	[SerializeField] PointerEventListener m_rightControlListener;
	[SerializeField] RectTransform m_turnHint;
	[SerializeField] Button m_pauseButton;



	protected override void Awake () {
		base.Awake ();

		// giving control to the user
		m_leftControlListener.onPointerDown = (data) => {
			SetAxis (-1);
		};
		m_rightControlListener.onPointerDown = (data) => {
			SetAxis (1);
		};
		// Releasing either side zeroes the axis, even while the other side is still held.
		m_leftControlListener.onPointerUp = (data) => {
			SetAxis (0);
		};
		m_rightControlListener.onPointerUp = (data) => {
			SetAxis (0);
		};

		m_pauseButton.onClick.AddListener (Player.instance.Pause);

		m_turnHint.gameObject.SetActive (true);
		Player.instance.onStartGame += () => {
			m_turnHint.gameObject.SetActive (false);
		};
	}

	void SetAxis(float value){
		var player = Player.instance;
		if (!player)
			return;

		player.turnAxis = value;
	}

	// UI refreshing
	void Update () {
		// if vignette is shown, it means the player is in danger
		var player = Player.instance;
		if (!player)
			return;

        m_scoreText.text = "" + player.score;
        m_moneyText.text = player.money.ToString("N0");
		var color = m_vignette.color;
		// An hp of 5 gives alpha 0, and an hp of 0 gives alpha 1.
		color.a = (5 - player.hp) / 5;
		m_vignette.color = color;
	}
}
