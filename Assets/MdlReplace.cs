/*
 * Editor-time tool that runs once when CanWork is set. It replaces every object under the Targets
 * whose name matches a source with a new copy of that source, keeping its parent, position,
 * rotation and local scale.
 */
using UnityEngine;

[System.Serializable]
public class MdlReplace : MonoBehaviour {
 public GameObject []Sources;
 public GameObject []Targets;
 
 public bool CanWork;
 public bool done;

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void Replace(){
		GameObject Obj;

		foreach(GameObject MyTarget in Targets){
			// Collected before any replacement, so the list includes the target itself and still
			// holds objects destroyed later in the loop.
			var TargetTransforms=MyTarget.GetComponentsInChildren(typeof(Transform));

			foreach(Transform child in TargetTransforms){

				for(int i=0;i<Sources.Length;i++){
					// A destroyed child tests false, so it is skipped once replaced or once
					// removed along with a destroyed parent.
					if(child && child.gameObject.name==Sources[i].name ){
						Obj=(GameObject)Instantiate(Sources[i],child.position,child.rotation);				
						Obj.transform.parent=child.parent;
						Obj.transform.localScale=child.localScale;
						// Instantiate gives the copy a changed name; restoring the source name
						// keeps later name matches working.
						Obj.name=Sources[i].name;
						
						DestroyImmediate(child.gameObject);
					}
				}
			}
		}
	}




	public virtual void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "Light Gizmo.tiff");
		if(!CanWork)return;
		if(done)return;
		// done is set before Replace so the swap runs only once.
		done=true;
		Replace();
	}
}
