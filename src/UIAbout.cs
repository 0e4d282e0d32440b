using UnityEngine;

/// <summary>
/// About panel that closes on the first mouse click or touch anywhere.
/// </summary>
public class UIAbout : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
	    if (Input.GetMouseButtonDown(0))
	    {
	        Destroy(gameObject);
	    }
	}
}
