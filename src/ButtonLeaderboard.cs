/*
 * Makes the attached button open the leaderboard: it connects to the game service if needed, waits
 * for the connection, then submits the player's best score and shows the board.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnionAssets.FLE;

[RequireComponent(typeof(Button))]
public class ButtonLeaderboard : MonoBehaviour {
    Button m_button;

    public Button button
    {
        get
        {
            // Caches the Button on first access so later calls skip GetComponent.
            return m_button != null ? m_button : (m_button = GetComponent<Button>());
        }
    }

    void Awake()
    {
        button.onClick.AddListener(() => { 
			string lid = "Leaderboard";
                if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate != UM_ConnectionState.CONNECTED) {
                SA_Singleton<UM_GameServiceManager>.instance.Connect();
            }

            StartCoroutine(SubmitAndShow());

            // Connecting can take a while; submitting and showing wait until it is done.
            IEnumerator SubmitAndShow() {
                // Rechecks once per frame via yield return null; while no connection exists the
                // coroutine simply keeps waiting.
                while (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate != UM_ConnectionState.CONNECTED) {
                    yield return null;
                }
                SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(lid, Player.instance.bestScore);
                SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI(lid);
            }
        });
    }
}
