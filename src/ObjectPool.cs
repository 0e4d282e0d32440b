/*
 * Keeps per-season pools of lotus-group prefabs and hands one out for each stretch of track. Init
 * loads every pool from Resources folders. getLotusGroup either returns a fixed head or tail
 * prefab, which also moves GlobalManager's season on, or takes a random prefab out of the current
 * season's pool. Each object handed out is tracked in availableLotusGroupList, and
 * recycleLotusGroup ages those entries and returns old ones to the pool their ObjectProp names.
 * Init must run before any season pool is drawn from.
 */
using System;
using System.Collections;
using UnityEngine;

public class ObjectPool:Singleton<ObjectPool> {
	//数组存放可用的草地
	public ArrayList availableSpringEasyObjects = new  ArrayList();
	public ArrayList availableSpringHardObjects = new ArrayList();
	public ArrayList availableSummerObjects = new ArrayList();
	public ArrayList availableAutumnObjects = new ArrayList();
	public ArrayList availableWinterObjects = new ArrayList();
	public ArrayList availableLateWinterObjects = new ArrayList();
	public ArrayList availableMidWinterObjects = new ArrayList();
	//存放背景荷花
	public ArrayList availableBgLotusList = new ArrayList();

	/// <summary>
	/// Holds objects that have been handed out and are waiting to be recycled. An object moves from
	/// a pool into this list when it is handed out, and back into a pool when it is recycled.
	/// </summary>
	ArrayList availableLotusGroupList = new ArrayList();

	//加载可用的贴图数组
	public void Init() {
		loadObjects ();
	}

	//加载时分类
	void addObject(GameObject obj) {
		ObjectProp prop = obj.GetComponent<ObjectProp>();
		switch (prop.lotusGroupState) {
		case LotusGroupState.SpringEasy:
			availableSpringEasyObjects.Add (obj);
			break;
		case LotusGroupState.SpringHard:
			availableSpringHardObjects.Add (obj);
			break;
		case LotusGroupState.Summer:
			availableSummerObjects.Add (obj);
			break;
		case LotusGroupState.Autumn:
			availableAutumnObjects.Add (obj);
			break;
		case LotusGroupState.Winter:
			availableWinterObjects.Add (obj);
			break;
		case LotusGroupState.MidWinter:
			availableMidWinterObjects.Add (obj);
			break;
		case LotusGroupState.LateWinter:
			availableLateWinterObjects.Add (obj);
			break;
		}
	}
	//可用荷花回收周期
	public void recycleLotusGroup() {
		ArrayList removeList = new ArrayList ();
		foreach (GameObject go in availableLotusGroupList) {
			ObjectProp op = go.GetComponent<ObjectProp> ();
			if (op.Times >= 5) {
				op.Times = 0;
				removeList.Add (go);
				addObject (go);
			} else {
				op.Times++;
			}

		}
		// Removal waits for this second loop because changing an ArrayList inside its own foreach
		// throws InvalidOperationException.
		foreach (GameObject go in removeList) {
			availableLotusGroupList.Remove (go);
		}
		removeList.Clear ();
		
	}

	/// <summary>
	/// Returns the loaded prefab asset itself, not a copy. Head and tail cases write the next
	/// season into GlobalManager.GloCurrentSeason, which selects the case for the following call.
	/// </summary>
	public GameObject getLotusGroup(SeasonState currentSeason) {
		int index = 0;
		GameObject obj;
		switch (currentSeason) {
		case SeasonState.SpringHead:
			//开头荷花场景改变
			
			
			obj = Resources.Load ("LotusGroup/springHead/LotusGroupHead01")as GameObject;
			
			// Head cases record the distance at which the season began. The WinterTail and
			// LateWinterHead cases switch season without recording it.
			GlobalManager.GloCurrentSeason = SeasonState.Spring;
			GlobalManager.GloEnterSeasonDistance = GlobalManager.GloCurrentDistance;
			break;
		case SeasonState.Spring:
			// Integer Range excludes 100, so values 0 to 89 give the easy pool 90 percent of
			// spring draws and the hard pool 10 percent.
			if (UnityEngine.Random.Range (0, 100) < 90) {
				index = UnityEngine.Random.Range (0, availableSpringEasyObjects.Count);
				obj = (GameObject)availableSpringEasyObjects [index];
				// Taking the object out of its pool keeps it from being drawn again until
				// recycleLotusGroup returns it.
				availableSpringEasyObjects.Remove (obj);
			} else {
				index = UnityEngine.Random.Range (0, availableSpringHardObjects.Count);
				obj = (GameObject)availableSpringHardObjects [index];
				availableSpringHardObjects.Remove (obj);
			}
			
			break;
		case SeasonState.SpringTail:
			obj = Resources.Load ("LotusGroup/springTail/LotusGroupTail01")as GameObject;
			GlobalManager.GloCurrentSeason = SeasonState.SummerHead;
			break;
		case SeasonState.SummerHead:
			
			obj = Resources.Load ("LotusGroup/summerHead/LotusGroup00")as GameObject;
			GlobalManager.GloCurrentSeason = SeasonState.Summer;
			
			GlobalManager.GloEnterSeasonDistance = GlobalManager.GloCurrentDistance;
			break;
		case SeasonState.Summer:
			//随机荷花
			index = UnityEngine.Random.Range (0, availableSummerObjects.Count);
			obj = (GameObject)availableSummerObjects [index];
			availableSummerObjects.Remove (obj);
			
			break;
			
		case SeasonState.SummerTail:
			
			obj = Resources.Load ("LotusGroup/summerTail/LotusGroup22")as GameObject;
			
			GlobalManager.GloCurrentSeason = SeasonState.AutumnHead;
			break;
		case SeasonState.AutumnHead:
			
			obj = Resources.Load ("LotusGroup/autumnHead/LotusGroup00")as GameObject;
			
			GlobalManager.GloCurrentSeason = SeasonState.Autumn;
			
			GlobalManager.GloEnterSeasonDistance = GlobalManager.GloCurrentDistance;
			break;
		case SeasonState.Autumn:
			//随机荷花
			index = UnityEngine.Random.Range (0, availableAutumnObjects.Count);
			obj = (GameObject)availableAutumnObjects [index];
			availableAutumnObjects.Remove (obj);
			
			break;
			
		case SeasonState.AutumnTail:
			obj = Resources.Load ("LotusGroup/autumnTail/LotusGroup20")as GameObject;
			
			GlobalManager.GloCurrentSeason = SeasonState.WinterHead;
			break;
		case SeasonState.WinterHead:
			
			obj = Resources.Load ("LotusGroup/winterHead/LotusGroup00")as GameObject;
			
			GlobalManager.GloCurrentSeason = SeasonState.Winter;
			
			GlobalManager.GloEnterSeasonDistance = GlobalManager.GloCurrentDistance;
			break;
		case SeasonState.Winter:
			//随机荷花
			index = UnityEngine.Random.Range (0, availableWinterObjects.Count);
			obj = (GameObject)availableWinterObjects [index];
			availableWinterObjects.Remove (obj);
			break;
		case SeasonState.WinterTail:
			
			obj = Resources.Load ("LotusGroup/winterTail/LotusGroup20")as GameObject;
			GlobalManager.GloCurrentSeason = SeasonState.MidWinter;
			
			break;
			
		case SeasonState.MidWinter:
			//随机荷花
			index = UnityEngine.Random.Range (0, availableMidWinterObjects.Count);
			obj = (GameObject)availableMidWinterObjects [index];
			availableMidWinterObjects.Remove (obj);
			break;
		case SeasonState.LateWinterHead:
			
			obj = Resources.Load ("LotusGroup/lateWinterHead/LotusGroup01")as GameObject;
			GlobalManager.GloCurrentSeason = SeasonState.LateWinter;
			
			break;
		case SeasonState.LateWinter:
			//随机荷花
			index = UnityEngine.Random.Range (0, availableLateWinterObjects.Count);
			obj = (GameObject)availableLateWinterObjects [index];
			availableLateWinterObjects.Remove (obj);
			
			break;
			
		case SeasonState.LateWinterTail:
			obj = Resources.Load ("LotusGroup/lateWinterTail/LotusGroup07")as GameObject;
			
			// The last tail leads back to SpringHead, so the seasons repeat as a cycle.
			GlobalManager.GloCurrentSeason = SeasonState.SpringHead;
			break;
		// An unlisted season yields null, which is returned without being tracked.
		default:
			obj = null;
			break;
		}
		if (obj != null) {
			availableLotusGroupList.Add (obj);
		}
		return obj;
	}
	//从路径取出数组
	void loadObjects() {
		// Each folder fills one list in load order. Loading adds objects straight to their list,
		// while addObject later sorts returning objects by their ObjectProp state.
		Array objs = Resources.LoadAll ("BackgroundLotus");
		foreach (UnityEngine.Object obj in objs) {
			availableBgLotusList.Add (obj);
		}
		Array springObjsEasy = Resources.LoadAll ("LotusGroup/spring/easy");
		foreach (UnityEngine.Object obj in springObjsEasy) {
			
			availableSpringEasyObjects.Add (obj);
			
		}
		
		Array springObjsHard = Resources.LoadAll ("LotusGroup/spring/hard");
		foreach (UnityEngine.Object obj in springObjsHard) {
			
			availableSpringHardObjects.Add (obj);
			
		}
		
		Array summerObjs = Resources.LoadAll ("LotusGroup/summer");
		foreach (UnityEngine.Object obj in summerObjs) {
			
			availableSummerObjects.Add (obj);
			
		}
		
		Array autumnObjs = Resources.LoadAll ("LotusGroup/autumn");
		foreach (UnityEngine.Object obj in autumnObjs) {
			
			availableAutumnObjects.Add (obj);
			
		}
		
		Array winterObjs = Resources.LoadAll ("LotusGroup/winter");
		foreach (UnityEngine.Object obj in winterObjs) {
			availableWinterObjects.Add (obj);
		}
		
		Array midWinterObjs = Resources.LoadAll ("LotusGroup/middleWinter");
		foreach (UnityEngine.Object obj in midWinterObjs) {
			
			availableMidWinterObjects.Add (obj);
			
		}
		
		Array lateWinterObjs = Resources.LoadAll ("LotusGroup/lateWinter");
		foreach (UnityEngine.Object obj in lateWinterObjs) {
			
			availableLateWinterObjects.Add (obj);
			
			
		}
	}
}
