/*
 * When a 2D collider tagged "role" enters, spawns a disappear effect at this object's position
 * under its parent, plays a sound, then destroys this object.
 */
using UnityEngine;

public class SpriteSafeDis : MonoBehaviour {
	
	private GameObject dispearEffect;
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag.Equals("role"))
		{
			dispearEffect = Singleton<AssetManager>.Instance.LoadEffect("SafeLineDisapear");
			dispearEffect.transform.parent = transform.parent;
			dispearEffect.transform.localPosition = Vector3.zero;
			AudioManager.PlayAudioEffect("S09 Best Line B",AudioEffectType.Stamp);
			Destroy(this.gameObject);
		}
	}
}
