using UnityEngine;

public class SetTargetFrameRateOnAwake : MonoBehaviour {

	public int value = 60;

	// Use this for initialization
	void Start () {
		// Applied once at start; this overrides any earlier targetFrameRate.
		Application.targetFrameRate = value;
	}
}
