/*
 * Scrolls two renderers' textures vertically every frame by the shared offset times a per-layer
 * speed, so the two layers move at different rates.
 */
using UnityEngine;

public class ParallaxScroll : MonoBehaviour {
	public Renderer background, foreground;
	public float offset;
	
	public float backgroundSpeed = 0.02f;
	public float foregroundSpeed = 0.06f;
	
	float devHeight = 19.2f;
	float devWidth = 10.8f;
	
	void Update () {
			// With offset 10 and the default speeds, the background shifts by 0.2 and the
			// foreground by 0.6, three times as far.
			var _backgroundOffset = offset * backgroundSpeed;
			var _foregroundOffset = offset * foregroundSpeed;
			background.material.mainTextureOffset = new Vector2( 0, _backgroundOffset);
			foreground.material.mainTextureOffset = new Vector2( 0, _foregroundOffset);
	}
}
