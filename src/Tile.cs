/*
 * Holds serializable settings for filling a tile. Planned settings pair prefabs with plan names
 * under a plan group. Random settings give a repeat count and prefabs to avoid. A list records
 * each placed instance with its rect, prefab and transform. It has no logic of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tile : MonoBehaviour
{
	public BoxCollider groundCollider;

	[System.Serializable]
	public class Generation{
		[System.Serializable]
		public class Planned{

			[System.Serializable]
			public class Setting{
				public Transform prefab;
				public string planName;
				public bool useScale;
			}

			public Setting[] settings;
			public Transform planGroup;
			public Transform planPathObj;

		    [HideInInspector] public string lastPlanPath;
		}

		[System.Serializable]
		public class Randomly{
			[System.Serializable]
			public class Setting{
				public Transform prefab;
				public int repeatCount = 10;
				public List<Transform> avoidedPrefabs = new List<Transform>();
			}

			public Setting[] settings;
		}


		[System.Serializable]
		public class Instance{
			public Rect rect;
			public Transform prefab;
			public Transform transform;
		}

		public Planned planned;
		public Randomly randomly;
		public Transform instanceGroup;

		/// <summary>
		/// HideInInspector only hides the list; it is still serialized with the component.
		/// </summary>
		[HideInInspector] public List<Instance> instances = new List<Instance>();
	}

	public Generation generation;
}
