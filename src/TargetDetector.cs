/*
 * Keeps the colliders tagged targetTag that are inside this object's trigger, and detected reports
 * whether any remain after pruning.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof(Collider))]
public class TargetDetector : MonoBehaviour {
	
	public string targetTag = "Player";
	[HideInInspector] public List<Collider> detectedColliders = new List<Collider>();

	public bool detected{
		get{
			// A collider destroyed, disabled or deactivated inside the trigger sends no exit.
			detectedColliders.RemoveAll(x => x == null || !x.enabled || !x.gameObject.activeInHierarchy);
			return detectedColliders.Count > 0;
		}
	}

	void OnTriggerEnter(Collider co){
		if( co.tag == targetTag ) {
			// A collider that enters twice is listed twice, and each exit removes one entry.
			detectedColliders.Add(co);		
		}
	}

	void OnTriggerExit(Collider co){
		if( co.tag == targetTag && detectedColliders.Contains(co)) {
			detectedColliders.Remove(co);
		}
	}
}
