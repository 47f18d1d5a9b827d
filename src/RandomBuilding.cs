/*
 * At Start it gives each building a random height scale between minHeight and maxHeight, turns the
 * model by a random multiple of 90 degrees and may mirror it.
 */
using UnityEngine;

public class RandomBuilding : MonoBehaviour {

	Transform m_tsm;
	public Transform tsm {
		get {
			if (m_tsm != null)
				return m_tsm;
			return m_tsm =  GetComponent<Transform> ();
		}
	}

	[SerializeField] MeshRenderer m_mr;
	[SerializeField] Transform m_modelTsm;

	public Color[] colors;
	public float minHeight = 1;
	public float maxHeight = 10;
	Vector3[] angles = new Vector3[]{
		new Vector3(0,0,0),
		new Vector3(0,90,0),
		new Vector3(0,180,0),
		new Vector3(0,270,0),
	};

	/// <summary>
	/// The mirrors flip x or z only; y stays 1 because height is set on the root, not the model.
	/// </summary>
	Vector3[] scales = new Vector3[]{
		new Vector3(1,1,1),
		new Vector3(-1,1,1),
		new Vector3(1,1,-1),
	};



	// Use this for initialization
	void Start () {
		var scale = tsm.localScale;
		scale.y = Random.Range(minHeight, maxHeight);
		tsm.localScale = scale;
		
		m_modelTsm.localEulerAngles = angles.GetRandomItem();
		m_modelTsm.localScale = scales.GetRandomItem();
	}

}
