/*
 * Each click shows start and then sets start to stop, so the second click shows stop and the
 * third, while stop is shown, closes the panel.
 */
using UnityEngine;

public class UIHelp_ : MonoBehaviour {

	public Texture start, stop;
	private UITexture Help_View;

	void Start () {
		Help_View = this.gameObject.transform.Find ("Help_View").GetComponent<UITexture> ();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
						if (Help_View.mainTexture == stop) {
								Destroy (this.gameObject);
						}
						Help_View.mainTexture = start;
						start = stop;
				}
	}

	public void Exit()
	{
		Destroy (this.gameObject);
	}
}
