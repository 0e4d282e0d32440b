/*
 * Ends the snow effect after a fixed delay: Start launches a coroutine that waits SnowingTime
 * seconds, 33 by default, and then tells the UI manager to stop the snow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SnowControll : MonoBehaviour {
	
	private GameObject mainCameraObj;

	public int SnowingTime = 33;
	
	private GameObject rainBg;
	
	private SpriteRenderer srBgRain;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(ChangeSkyColor());
	}
	
	/// <summary>
	/// Keeps the material's current red, green and blue and replaces only its alpha with value.
	/// </summary>
	void changeBgRainColor(float value)
	{
		srBgRain.material.color = new Color(srBgRain.material.color.r,srBgRain.material.color.g,srBgRain.material.color.b,value);
	}
	
	void changeBgRainColorBack(float value)
	{
		srBgRain.material.color = new Color(srBgRain.material.color.r,srBgRain.material.color.g,srBgRain.material.color.b,value);
	}
	
	IEnumerator ChangeSkyColor()
	{
		yield return new WaitForSeconds(SnowingTime);
		stopSnow();
	}
	
	void stopSnow()
	{
		UIManager.instance.StopSnow();
	}
	
}
