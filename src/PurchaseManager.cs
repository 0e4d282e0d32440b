/*
 * Builds the shop's purchase list from role data and looks items up by id and type. Init copies
 * each role from RoleManager into a ShopItemProp of type Role with count 1, so RoleManager.Init
 * must run first. Calling Init again appends the same items a second time.
 */
using System.Collections;
using LitJson;
using UnityEngine;

public class PurchaseManager:Singleton<PurchaseManager> {
	ArrayList allPurchaseList = new ArrayList();
	
	public ArrayList AllPurchaseList {
		get {
			return allPurchaseList;
		}
	}

	public ShopItemProp getPurchaseItem(int id,PurchaseItemType itemType) {
		for (int i = 0; i < allPurchaseList.Count; i++) {
			ShopItemProp prop =(ShopItemProp)allPurchaseList[i];
			// The first entry matching both id and type wins; null is returned when none matches.
			if (prop.Id == id && prop.ItemType == itemType) {
				return (ShopItemProp)allPurchaseList[i];
			}
		}
		return null;
	}

	public void Init() {
		foreach (RoleProp role in Singleton<RoleManager>.Instance.RoleList) {
			ShopItemProp prop = new ShopItemProp();
			prop.Id = role.Id;
			prop.ItemName = role.Name;
			prop.ItemPrice = role.Price;
			prop.PriceType = role.PriceType;
			prop.ItemType = PurchaseItemType.Role;
			prop.ItemId = role.ItemId;
			prop.ItemCount = 1;
			allPurchaseList.Add(prop);
		}
	}
}
