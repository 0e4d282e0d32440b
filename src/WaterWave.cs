/*
 * Plays a one-shot ripple: scales toward ScaleTo while fading to zero alpha over the same Time,
 * and the fade's completion destroys the object.
 */
using UnityEngine;
using System.Collections;

public class WaterWave : MonoBehaviour {
	
	public Vector3 ScaleTo = new Vector3(1.5f,1.5f,1);
	public float Time = 2;
	public iTween.EaseType easeType = iTween.EaseType.easeOutCubic;
	
	// Use this for initialization
	void Start () {
		Hashtable ht = new Hashtable();
		ht.Add("scale",ScaleTo);
		ht.Add("time",Time);
		ht.Add("easetype",easeType);
		iTween.ScaleTo(gameObject, ht);
		
		Hashtable htt = new Hashtable();
		htt.Add("amount",0);
		htt.Add("time",Time);
		htt.Add("easetype",easeType);
		// The fade's completion, not the scale's, triggers destruction, because both run for the
		// same Time.
		htt.Add("oncomplete","destroySelf");
		htt.Add("oncompletetarget",gameObject);
		iTween.FadeTo(gameObject,htt);
		
	}
	
	void destroySelf()
	{
		Destroy(gameObject);
	}
	
}
