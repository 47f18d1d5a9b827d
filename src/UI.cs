/*
 * Base for UI panels: active maps to the GameObject's own active flag, and subclasses call
 * base.Awake.
 */
using UnityEngine;

public class UI : MonoBehaviour {

	public bool active {
		get{ return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	protected virtual void Awake () {
		
	}
}
