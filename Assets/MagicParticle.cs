/*
 * Keeps a set of objects orbiting this transform. Each orbits about an axis that eases toward a
 * random direction and picks a new one when close.
 */
using UnityEngine;

[System.Serializable]
public class MagicParticles{
public GameObject Obj;
public Vector3 Vec;
public Vector3 wantedVec;
	public virtual void GetNewDir(){
			wantedVec= Random.onUnitSphere;
		}
}


[System.Serializable]
public class MagicParticle : MonoBehaviour {
public MagicParticles[] Objs;	

/// <summary>
/// Orbit speed in degrees per second.
/// </summary>
public float s=10;

private GameObject Player;

bool Grabed;
bool Alive=true;

Light pLight;
ParticleEmitter MParticle;
float deadTime;
object Trails;


public virtual void Start () {
Player=GameObject.FindWithTag("Player");

pLight=(Light)GetComponentInChildren(typeof(Light));
MParticle=(ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
Trails=GetComponentsInChildren(typeof(TrailRenderer));

}

public virtual void Update () {
	foreach(MagicParticles particle in Objs){
	Rot(particle);
	}
}

public virtual void Rot (MagicParticles p) {
p.Obj.transform.RotateAround(transform.position,p.Vec,s*Time.deltaTime);
// Lerp by deltaTime closes a fraction of the remaining gap each frame, so the axis nears wantedVec
// without reaching it exactly, hence the 0.05 distance threshold.
p.Vec=Vector3.Lerp(p.Vec,p.wantedVec,Time.deltaTime);
if(Vector3.Distance(p.Vec,p.wantedVec) < 0.05f) p.GetNewDir();
}
}
