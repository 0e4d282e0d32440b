/*
 * On start, moves the object endlessly back and forth along x by MoveX with elastic easing,
 * MoveTime seconds per leg; the default -30 swings it left and back.
 */
using UnityEngine;
using System.Collections;

public class tweenMove : MonoBehaviour {
	
	public float MoveX = -30f;
	public float MoveTime = 1f;
	
	// Use this for initialization
	void Start () {
		
		Vector3 targetPoint = new Vector3(transform.localPosition.x + MoveX,transform.localPosition.y,transform.localPosition.z);
		Hashtable ht = new Hashtable();
		ht.Add("position",targetPoint);
		ht.Add("time",MoveTime);
		ht.Add("easetype",iTween.EaseType.easeInElastic);
		ht.Add("looptype",iTween.LoopType.pingPong);
		iTween.MoveTo(gameObject,ht);
	}
	
	void Move ()
	{
		
	}
	
}
