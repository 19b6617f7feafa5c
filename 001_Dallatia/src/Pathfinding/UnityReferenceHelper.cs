using UnityEngine;

namespace Pathfinding {
	[UnityEngine.HelpURL("http://arongranberg.com/astar/docs/class_pathfinding_1_1_unity_reference_helper.php")]
	[ExecuteInEditMode]
	/** Helper for obtaining references to objects present in the scene.
	* Since Unity will change the pointer to a prefab (asset) object to point to the copy when duplicate copies are made,
	* it is necessary to store the object references on a MonoBehaviour.
	*
	* This component will create a unique ID on Awake and register itself to that ID
	* and then other scripts can easily look up this component from the ID via a call to GetReference.
	*
	* \see Pathfinding.Util.Guid
	*
	* \since Added in 3.7.1
	* \astarpro
	*/
	public class UnityReferenceHelper : MonoBehaviour {
		/// <summary>
		/// The ID is serialized so it stays with the scene, and it is hidden so it is not edited by
		/// hand.
		/// </summary>
		[SerializeField][HideInInspector]
		private string guid;

		public string GetGUID () {
			return guid;
		}

		public void Awake () {
			// Awake and Reset share this logic, so an ID is made when the component is added and
			// checked again each time it loads.
			Reset();
		}

		public void Reset () {
			if (string.IsNullOrEmpty(guid)) {
				guid = Pathfinding.Util.Guid.NewGuid().ToString();
				Debug.Log("Created new GUID - " + guid);
			} else {
				// Create a new guid if there is another UnityReferenceHelper with the same guid
				foreach (UnityReferenceHelper urh in FindObjectsOfType(typeof(UnityReferenceHelper)) as UnityReferenceHelper[]) {
					if (urh == this) continue;
					if (guid == urh.guid) {
						guid = Pathfinding.Util.Guid.NewGuid().ToString();
						Debug.Log("Created new GUID - " + guid);
						return;
					}
				}
			}
		}
	}
}
