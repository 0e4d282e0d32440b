/*
 * Reacts when a collider enters this object's 3D trigger. A collider tagged "roleList" hides both
 * badges. A collider tagged "role" is read as a role: its name becomes the selected role id. An
 * unlocked role becomes the current role and shows the owned badge with no price. A locked role
 * shows its price and the get-role badge. The price label found here is kept for OnBuySuccess.
 */
using UnityEngine;


public class RoleShowTrigger : MonoBehaviour {

	public UISprite spriteOwned;
	public UISprite spriteGetRole;
	
	private UILabel labelPrice;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter(Collider col)
	{
		Debug.Log(col.name);
		
		if(col.tag.Equals("roleList"))
		{
			spriteOwned.gameObject.SetActive(false);
			spriteGetRole.gameObject.SetActive(false);
		}
		if(col.tag.Equals("role"))
		{
			
			AudioManager.PlayAudioEffect("S08 Select B",AudioEffectType.Normal);
			// The collider's name must be plain integer text, such as "3", which becomes id 3; any
			// other name makes int.Parse throw.
			int id = int.Parse(col.name);
			GlobalManager.GloSelectedRoleId = id;
			bool unlocked = Singleton<UserData>.Instance.CheckUnlockedRoleId(id);
			labelPrice = col.transform.FindChild("price").GetComponent<UILabel>();
			if(unlocked)
			{
				Singleton<UserData>.Instance.CurrentRoleId = id;
				spriteOwned.spriteName = Singleton<LanguageManager>.Instance.getValue("roleOwned");
				spriteOwned.gameObject.SetActive(true);
				spriteGetRole.gameObject.SetActive(false);
				if(labelPrice.enabled)
				{
					labelPrice.enabled = false;
				}
				
			}
			else
			{
				RoleProp role = Singleton<RoleManager>.Instance.getRole(id);
				Debug.Log("id is " + id);
				string str = string.Empty;
				// PriceType 1 with price 6 shows "¥6"; every other type shows a dollar sign, such
				// as "$6".
				if(role.PriceType == 1)
				{
					str = "¥";
				}
				else
				{
					str = "$";
				}
				labelPrice.text = str + role.Price;
				if(!labelPrice.enabled)
				{
					labelPrice.enabled = true;
				}
				spriteGetRole.spriteName = Singleton<LanguageManager>.Instance.getValue("getRole");
				spriteGetRole.gameObject.SetActive(true);
				spriteOwned.gameObject.SetActive(false);
			}
			
		}
	}
	
	/// <summary>
	/// Shows the owned state for the role last entered; it uses the price label cached by a role
	/// trigger, so one must have happened first.
	/// </summary>
	public void OnBuySuccess()
	{
		spriteOwned.spriteName = Singleton<LanguageManager>.Instance.getValue("roleOwned");
		spriteOwned.gameObject.SetActive(true);
		spriteGetRole.gameObject.SetActive(false);
		if(labelPrice.enabled)
		{
			labelPrice.enabled = false;
		}
	}
}
