/*
 * Holds a material reference and a cached transform accessor, with no behaviour.
 */
using UnityEngine;

public class Road : MonoBehaviour {

	[SerializeField] Material m_mat;

	Transform m_tsm;
	public Transform tsm {
		get {
			if (m_tsm != null)
				return m_tsm;
			return m_tsm =  GetComponent<Transform> ();
		}
	}
}
