/*
 * Editor-time helper that, only when CanWork is set, gives each model a randomly chosen material
 * from Textures once while gizmos are drawn.
 */
using UnityEngine;

[System.Serializable]
public class ColorChanger : MonoBehaviour {
	public GameObject []Models;
	public Material []Textures;
	public bool Done;
	public bool CanWork;
	
	public virtual void Start () {
		
	}
	
	public virtual void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "Light Gizmo.tiff");
		// Done stops reassignment on later gizmo redraws, keeping the first random pick.
		if(Done)return;
		if(!CanWork)return;
		for(int i=0;i<Models.Length;i++)
			if(Models[i].renderer)
				Models[i].renderer.sharedMaterial=Textures[Random.Range(0,Textures.Length)];
		
		Done=true;
		
	}
}
