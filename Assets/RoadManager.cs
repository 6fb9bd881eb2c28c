/*
 * Builds the road as a chain of pattern chunks. Each CreatePattern call instantiates one prefab at
 * CreateTransform, then moves CreateTransform to the new chunk's CT child, so the next chunk
 * attaches at its end. Chunks come from FlyPatterns while the fly bar is above zero; otherwise
 * they come from one group for maxSelect picks, and then a random group takes its place. Spawned
 * chunks are kept in Ps, capped at three here and trimmed to two by Delete.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
[System.Serializable]
public class RoadManager : MonoBehaviour {
	
[System.NonSerialized]
public static RoadManager p;
public GameObject[] EasyPatterns;
public PatternGroup[] EasyPatternsGroups;
public List<PatternGroup> patternGroups;
public GameObject[] FlyPatterns;

public Transform CreateTransform;		// Create road here
private GameObject newP;				// Created Pattern
public List<GameObject> Ps;				// Created patterns list		
public int Group;		// Selected group
private int index;		// number of patterns selected from the group

public void Awake(){ p=this;}

public void Start() {
	Group=UnityEngine.Random.Range(0,EasyPatternsGroups.Length);
}

public void AddPrefabs(PatternGroup[] pgs){
	foreach (var itm in pgs) patternGroups.Add(itm);
}

public void Update (){
}

public void MoveCT(Vector3 p,Quaternion r){
	CreateTransform.position=p;
	CreateTransform.rotation=r;
}

public GameObject @object;
private System.Random rn=new System.Random();

public void CreatePattern(){
	GameObject p;
	if (GameManager.p.FlyBarVal>0) {
		p=FlyPatterns[UnityEngine.Random.Range(0,FlyPatterns.Length)];
	}else {
		// True while Score is above -1000: at 0 the easy groups are used, and at -1500 the
		// patternGroups list is used.
		if (-GameManager.p.Score<1000) {
			// With maxSelect 4, picks 0 and 3 use Patterns[0] when it is set, and picks 1 and 2
			// use a random entry from index 1 up.
			if ((index==0 || index==EasyPatternsGroups[Group].maxSelect-1) && EasyPatternsGroups[Group].Patterns[0]){
				p=EasyPatternsGroups[Group].Patterns[0];
			}else {
				p=EasyPatternsGroups[Group].Patterns[UnityEngine.Random.Range(1,EasyPatternsGroups[Group].Patterns.Length)];
			}
			index++;
			if (index>=EasyPatternsGroups[Group].maxSelect){
				Group=UnityEngine.Random.Range(0,EasyPatternsGroups.Length);
				index=0;
			}
		}else {
			if (index==0 || index==patternGroups[Group].maxSelect-1){
				if (patternGroups[Group].Patterns[0]){
					p=patternGroups[Group].Patterns[0];
				}else {
					p=patternGroups[Group].Patterns[UnityEngine.Random.Range(1,patternGroups[Group].Patterns.Length)];
				}
			}else {
				p=patternGroups[Group].Patterns[UnityEngine.Random.Range(1,patternGroups[Group].Patterns.Length)];
			}
			index++;
			if (index>=patternGroups[Group].maxSelect){
				// The next group is drawn from patternGroups.Count, and both branches share Group
				// and index.
				Group=UnityEngine.Random.Range(0,patternGroups.Count);
				index=0;
			}
		}
	}
	try{
		newP=(GameObject)Instantiate(p,CreateTransform.position,CreateTransform.rotation);
		print(newP.name);
		// Sends twice the child count of the chunk's _Coins object as a string, and no receiver is
		// required.
		@object.SendMessage("SetCoinsPerChunks",(newP.transform.Find("_Coins").childCount*2).ToString(),SendMessageOptions.DontRequireReceiver);
		CreateTransform.position=newP.transform.Find("CT").position;
		CreateTransform.rotation=newP.transform.Find("CT").rotation;
		
		Ps.Add(newP);
		if (Ps.Count>3) {
			Destroy(Ps[0]);
			Ps.RemoveAt(0);
		}
	}catch(Exception e){
		Debug.LogError(e);
	}
}

public void Delete(){
	if (Ps.Count>2){
		Destroy(Ps[0]);
		Ps.RemoveAt(0);
	}
}

}
