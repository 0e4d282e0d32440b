/*
 * Loads role definitions from a JSON text asset and answers unlock and random-draw queries over
 * them. Init turns each array element into a RoleProp, marks it unlocked when UserData lists its
 * id, and adds its Rate to roleRateCount. Draws are weighted by Rate: getNiuDanRandomRole draws
 * over all roles, and GetRondomLockedRoleIdForRate over locked roles only.
 */
using System;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class RoleManager:Singleton<RoleManager> {
	const string dataPath = "Data/RoleData";
	const string rolePrefabsPath = "Roles/";
	ArrayList roleList = new ArrayList();	
	Dictionary<int,GameObject> dicRoleObj = new Dictionary<int, GameObject>();

	/// <summary>
	/// Sum of every parsed Rate and the upper bound for getNiuDanRandomRole. Parse only adds to it
	/// and to roleList, so each Init call appends again.
	/// </summary>
	int roleRateCount = 0;

	public ArrayList RoleList {
		get {
			return roleList;
		}
	}
	//随机解锁多个角色
	public void RandomUnlockRoles(int count) {
		for (int i = 0; i < count; i++) {
			int roleId = GetRondomLockedRoleIdForRate (); 
			if (roleId > 0) {
				this.getRole (roleId).IsUnlocked = true;
				Singleton<UserData>.Instance.AddUnlockedRoleIds (roleId);
			}
		}
	}

	public bool CheckUnlockRoleId(int id) {
		foreach (RoleProp prop in this.roleList) {
			if (prop.Id == id) {
				return prop.IsUnlocked;
			}
		}
		return false;
	}


	/// <summary>
	/// Weighted draw over locked roles. With locked rates 10 and 30 the total is 40: draws 0 to 9
	/// pick the first role and 10 to 39 the second. With no locked weight, Range(0,0) gives 0,
	/// nothing matches, and 0 is returned.
	/// </summary>
	int GetRondomLockedRoleIdForRate() {
		int totalCount = 0;
		foreach (RoleProp prop in this.roleList) {
			if (prop.IsUnlocked == false) {
				totalCount += prop.Rate;
			}
		}
		int random = UnityEngine.Random.Range(0,totalCount);
		int result = 0;
		int compareRateCount = 0;
		foreach (RoleProp prop in this.roleList) {
			if (prop.IsUnlocked == false) {
				compareRateCount += prop.Rate;
				if (random < compareRateCount) {
					return prop.Id;
				} 
			}
		}
		return result;

	}

	public int GetRondomLockedRoleId() {
		int result = 0;
		ArrayList lockedList = new ArrayList ();
		foreach (RoleProp prop in this.roleList) {
			if (prop.IsUnlocked == false) {
				lockedList.Add(prop.Id);
			} 
		}
		if(lockedList.Count == 0) {
			return 0;
		}
		int random = UnityEngine.Random.Range (0, lockedList.Count);
		return (int)lockedList[random];
	}

	/// <summary>
	/// Picks a random entry of UserData.UnlockedRoleIds and draws again whenever that entry is 0.
	/// </summary>
	public int GetRondomUnlockedRoleId() {
		int random = UnityEngine.Random.Range (0, Singleton<UserData>.Instance.UnlockedRoleIds.Count);
		int selRoleId = (int)Singleton<UserData>.Instance.UnlockedRoleIds [random];
		if (selRoleId == 0) {
			
			return GetRondomUnlockedRoleId ();
		}
		return selRoleId;
	}

	public int UnlockedRoleCount() {
		int result = 0;
		foreach (RoleProp prop in this.roleList) {
			if(prop.IsUnlocked == true) {
				result++;
			}
		}
		return result;
	}

	//单独抽奖
	public int getNiuDanRandomRole() {
		int random = UnityEngine.Random.Range (0, roleRateCount);
		int selRoleId = 0;
		int compareRateCount = 0;
		foreach (RoleProp prop in this.roleList) {
			compareRateCount += prop.Rate;
			if (random < compareRateCount) {
				return prop.Id;
			}
		}
		return selRoleId;
	}

	public GameObject getRoleObj(int id) {
		// Prefabs are found by id under Roles/, so id 3 loads "Roles/3". Each call creates a new
		// scene object.
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load(rolePrefabsPath+id)) as GameObject;
		return go;
	}

	public RoleProp getRole(int id) {
		for (int i = 0; i < roleList.Count; i++) {
			if (((RoleProp)roleList[i]).Id == id) {
				return (RoleProp)roleList[i];
			}
		}
		return null;
	}

	public void Init() {
		TextAsset asset = Resources.Load (dataPath) as TextAsset;
		string str = asset.text;
		JsonData jd = JsonMapper.ToObject (str);
		if (jd != null) {
			Parse (jd);
		}
	}

	void Parse(JsonData jd) {
		for (int i = 0; i < jd.Count; i++) {
			JsonData roleJd = jd [i];
			RoleProp rp = new RoleProp ();
			if (roleJd.Keys.Contains ("Id")) {
				// Id, PriceType and Rate are cast directly and need real JSON integers, while
				// Price goes through ToString and float.Parse.
				rp.Id = (int)roleJd ["Id"];
			}
			if (roleJd.Keys.Contains ("Name")) {
				rp.Name = (string)roleJd ["Name"];
			}
			if (roleJd.Keys.Contains ("Price")) {
				rp.Price = float.Parse(roleJd ["Price"].ToString());
			}
			if (roleJd.Keys.Contains ("PriceType")) {
				rp.PriceType = (int)roleJd ["PriceType"];
			}
			if (roleJd.Keys.Contains ("ItemId")) {
				rp.ItemId = (string)roleJd ["ItemId"];
			}
			if (roleJd.Keys.Contains ("Rate")) {
				
				rp.Rate = (int)roleJd ["Rate"];
				roleRateCount += rp.Rate;
				
			}
			if (Singleton<UserData>.Instance.CheckUnlockedRoleId(rp.Id)) {
				rp.IsUnlocked = true;
			}
			roleList.Add (rp);
		}
	}
}
