/*
 * Records each Origin component's current layer into default_layer, walking transform hierarchies
 * depth-first from the object named Manager or from one Origin's own object.
 */
using UnityEngine;

public class Origin : MonoBehaviour {

	/// <summary>
	/// The default layer.
	/// </summary>
	public int default_layer;

	public bool suppression;

	public static void Init(){
		GameObject manager = GameObject.Find ("Manager");
		SetDefautLayer (manager.transform);
	}

	/// <summary>
	/// Only descendants of parent are recorded, not parent itself.
	/// </summary>
	public static void SetDefautLayer(Transform parent){
		for(int i=0;i<parent.childCount;i++){
			Transform child = parent.GetChild(i);

			Origin origin = child.GetComponent<Origin> ();
			if(origin != null){
				origin.default_layer = origin.gameObject.layer;
			}

			SetDefautLayer(child);
		}
	}

	/// <summary>
	/// Records this object's own layer first, because the static overload skips its starting
	/// transform.
	/// </summary>
	public void SetDefautLayer(){
		Origin origin = gameObject.GetComponent<Origin>();
		if(origin != null){
			origin.default_layer = gameObject.layer;
		}
		SetDefautLayer (transform);
	}

}
