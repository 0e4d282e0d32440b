/*
 * Moves toward DestPos while fading out over one second, then destroys the object after two
 * seconds whether or not the tweens have finished.
 */
using UnityEngine;
using System.Collections;

public class scoreEffect : MonoBehaviour {
	
	public Transform DestPos;
	// Use this for initialization
	void Start () {		
		

		Hashtable ht1 = new Hashtable();
		ht1.Add("position",DestPos);
		ht1.Add("time",1f);
		ht1.Add("easetype",iTween.EaseType.easeOutSine);
		iTween.MoveTo(gameObject,ht1);
		
		Hashtable ht2 = new Hashtable();
		ht2.Add("alpha",0);
		ht2.Add("time",1f);
		ht2.Add("easetype",iTween.EaseType.easeOutSine);
		iTween.FadeTo(gameObject,ht2);
		
		Destroy(gameObject,2);
	}
}
