/*
 * Pulses a sprite forever. Start begins the shrink phase. Each phase tweens the scale and, for the
 * same duration, tweens a value that iTween passes to an alpha setter by name. When that value
 * tween completes, it calls the other phase by name. Both phases use the shared ease type.
 */
using UnityEngine;
using System.Collections;

public class SpriteAni : MonoBehaviour {
	public Vector3 ScaleToSmallerVec;
	public Vector3 ScaleToBiggerVec;
	
	public float ScaleToSmallerTime = 0.4f;
	public float ScaleToBiggerTime = 0.6f; 
	
	public iTween.EaseType easetype = iTween.EaseType.easeInBack; 
	
	public float AlphaToBiggerFrom = 0.7f;
	public float AlphaToBiggerTo = 0.9f;
	 
	private SpriteRenderer sprite;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer>();	
		
		scaleToSmaller();
	}
	
	void scaleToSmaller()
	{
		Hashtable ht = new Hashtable();
		Vector3 scaleTo = ScaleToSmallerVec;
		ht.Add("scale",scaleTo);
		ht.Add("time",ScaleToSmallerTime);
		ht.Add("easetype",easetype);
		iTween.ScaleTo(gameObject, ht);
		
		Hashtable ht1 = new Hashtable();
		// While shrinking, alpha climbs from AlphaToBiggerFrom to AlphaToBiggerTo, by default 0.7
		// to 0.9. Its completion starts scaleToBigger.
		ht1.Add("from",AlphaToBiggerFrom);
		ht1.Add("to",AlphaToBiggerTo);
		ht1.Add("time",ScaleToSmallerTime);
		ht1.Add("easetype",easetype);
		ht1.Add("onupdate","changeAlphaToBigger");
		ht1.Add("oncomplete","scaleToBigger");
		ht1.Add("oncompletetarget",gameObject);
		iTween.ValueTo(gameObject, ht1);              
	}
	
	void changeAlphaToBigger(float value)
	{
		sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b, value);
	}
	
	/// <summary>
	/// Mirrors scaleToSmaller: alpha runs back from 0.9 to 0.7 over ScaleToBiggerTime, and on
	/// completion the shrink phase starts again, closing the loop.
	/// </summary>
	void scaleToBigger()
	{
		Hashtable ht = new Hashtable();
		Vector3 scaleTo = ScaleToBiggerVec;
		ht.Add("scale",scaleTo);
		ht.Add("time",ScaleToBiggerTime);
		ht.Add("easetype",easetype);
		iTween.ScaleTo(gameObject, ht);
		
		Hashtable ht1 = new Hashtable();
		ht1.Add("from",AlphaToBiggerTo);
		ht1.Add("to",AlphaToBiggerFrom);
		ht1.Add("time",ScaleToBiggerTime);
		ht1.Add("easetype",easetype);
		ht1.Add("onupdate","changeAlphaToSmaller");
		ht1.Add("oncomplete","scaleToSmaller");
		ht1.Add("oncompletetarget",gameObject);
		iTween.ValueTo(gameObject, ht1);  
	}
	
	void changeAlphaToSmaller(float value)
	{
		sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b, value);
	}
}
