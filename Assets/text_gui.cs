/*
 * Component holding a pivot Transform; its Start, OnGUI and Update are empty virtual methods.
 */
using UnityEngine;

[System.Serializable]
public class text_gui : MonoBehaviour
{
	public Transform pivot1;
	
	public virtual void Start()
	{
		
	}
	
	public virtual void OnGUI()
	{
		
	}
	
	public virtual void Update()
	{
		
	}
}
