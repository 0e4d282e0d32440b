/*
 * Fetches the player's task list from the server once, at Start, and merges it into the UserData
 * task list. The coroutine posts the player and time-zone fields, then passes the reply text, or
 * null on error, to getTaskInfoDone, which parses the Task array. An empty local list is first
 * filled wholesale. After that, new ids are added, destroyed activity tasks and dropped daily
 * tasks are removed, and isResetTaskList is raised when daily tasks arrive.
 */
using System;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class TaskInfo : MonoBehaviour
{
	System.TimeZone local = System.TimeZone.CurrentTimeZone;
	const string packageName = "com.example.tadpole";
	const string svrURL = "http://www.gameserver.example/game/gate/tadpole/tasklist";
	System.Action<string> onGetTaskInfoDone;

	/// <summary>
	/// A static flag read by other code. This class only ever sets it to true: on a first fill, or
	/// when any daily task arrives.
	/// </summary>
	public static bool isResetTaskList = false;

	public static TaskInfo instance = null;
	void Start()
	{
		instance = this;
		checkTask ();
		DontDestroyOnLoad (gameObject);
	}

	void checkTask() {
		onGetTaskInfoDone += this.getTaskInfoDone;
		StartCoroutine (getTaskInfo (onGetTaskInfoDone));
	}
	
	IEnumerator getTaskInfo(System.Action<string> result) {
		WWWForm form = new WWWForm ();
		form.AddField ("package-name", packageName);
		form.AddField ("channel", "GooglePlay");
		form.AddField ("uid", Singleton<UserData>.Instance.UserId);
		form.AddField ("nickname", Singleton<UserData>.Instance.NickName);
		// Sends the offset from UTC in seconds as text, so a zone eight hours ahead sends "28800".
		form.AddField ("timezone", local.GetUtcOffset (System.DateTime.Now).TotalSeconds.ToString ());
		form.AddField ("action", "t");
		
		WWW w = new WWW (svrURL, form);
		yield return w;
		if (! string.IsNullOrEmpty (w.error)) {
			result (null);
		} else {
			result (w.text);
		}
	}
	
	void getTaskInfoDone(string result) {
		if (string.IsNullOrEmpty (result)) {
			return;
		}
		parse (result);
	}


	void parse(string result) {
		if (!string.IsNullOrEmpty (result)) {
			JsonData jd= null;
			try
			{
				jd = JsonMapper.ToObject(result);

			}
			catch {}
			if (jd == null) {
				return;
			}
			// Order matters here. The first-login fill runs before the update, so after a first
			// fill every id already exists and updateTaskList adds nothing twice.
			if (jd.Keys.Contains ("Task")) {
				JsonData taskInfo = jd ["Task"];
				judgeIsFirstLogin(taskInfo);
				updateTaskList(taskInfo);
			} 
		}
	}

	void judgeIsFirstLogin(JsonData js) {
		// Only when the server sent tasks and the local list is empty are all of them added,
		// without any checks.
		if (js.Count != 0 && Singleton<UserData>.Instance.TaskList.Count == 0) {
			for (int i = 0; i < js.Count; i++) {
				JsonData json = js [i];
				TaskItem task = analysisData (json);
				Singleton<UserData>.Instance.AddToTaskList (task);
			}
			isResetTaskList = true;
		}
	}


	void updateTaskList(JsonData js) {
		if (js.Count != 0) {
			for (int i = 0; i < js.Count; i++) {
				JsonData json = js [i];
				TaskItem task = analysisData (json);
				resetTaskList(task);
				// Returns null for an id that is already held locally, so only new ids are added.
				// Known activity tasks may be removed along the way.
				TaskItem t = checkTaskIsExist (task);
				if (t != null) {
					Singleton<UserData>.Instance.AddToTaskList (t);
				}
			}
			CheckeIsRemovedTask (js);
		}

	}

	TaskItem analysisData(JsonData taskItem) {
		TaskItem t = new TaskItem ();
		if (taskItem.Keys.Contains ("id")) {
			t.Id = int.Parse(taskItem ["id"].ToString ());
		}
		if (taskItem.Keys.Contains ("name")) {
			t.ItemName = (string)taskItem ["name"];
		}
		// The key spelling must match the reply exactly as sent. A missing key leaves its field at
		// the default, and the same holds for every key here.
		if (taskItem.Keys.Contains ("descripition")) {
			t.TaskDescripition = (string)taskItem ["descripition"];
		}
		if (taskItem.Keys.Contains ("completetarget")) {
			t.TaskCompleteTarget = int.Parse(taskItem ["completetarget"].ToString ());
		}
		if (taskItem.Keys.Contains ("rewardcounts")) {
			t.RewardCounts =int.Parse(taskItem ["rewardcounts"].ToString ());
		}
		if (taskItem.Keys.Contains ("nexttask")) {
			t.NextTask = int.Parse(taskItem ["nexttask"].ToString ());
		}

		if (taskItem.Keys.Contains ("class")) {
			// Integers are cast straight to the enums, so any value sent is stored, even one that
			// no enum member names.
			t.TaskClass = (TaskClass)(int.Parse(taskItem ["class"].ToString ()));
		}
		if (taskItem.Keys.Contains ("type")) {
			t.TaskType = (TaskType)(int.Parse(taskItem ["type"].ToString ()));
		}
		if (taskItem.Keys.Contains ("performstate")) {
			t.TaskPerformState = (TaskPerformState)(int.Parse(taskItem ["performstate"].ToString ()));
		}
		if (taskItem.Keys.Contains ("completetype")) {
			t.TaskCompleteTimeType = (TaskCompleteTimeType)(int.Parse(taskItem ["completetype"].ToString ()));
		}
		if (taskItem.Keys.Contains ("rewardtype")) {
			t.TaskRewardType = (TaskRewardType)(int.Parse(taskItem ["rewardtype"].ToString ()));
		}
		if (taskItem.Keys.Contains ("limittype")) {
			t.TaskLimitType = (TaskLimitType)(int.Parse(taskItem ["limittype"].ToString ()));
		}
		if (taskItem.Keys.Contains ("completedmanage")) {
			t.TaskCompletedManage = (TaskCompletedManage)(int.Parse(taskItem ["completedmanage"].ToString ()));
		}
		if (taskItem.Keys.Contains ("user_task_id")) {
			t.User_Task_Id = int.Parse(taskItem ["user_task_id"].ToString ());
		}
		return t;
	}



	TaskItem checkTaskIsExist(TaskItem task) {
		for (int i = 0; i < Singleton<UserData>.Instance.TaskList.Count; i++) {
			if (Singleton<UserData>.Instance.TaskList [i].Id == task.Id) {
				CheckActivityTask (task);
				return null;
			}
		}
		return task;
	}

	void CheckActivityTask(TaskItem task) {
		if (task.TaskClass == TaskClass.Activity) {
			Debug.Log ("checkactivitytask:" + task.Id);
			if (task.TaskPerformState == TaskPerformState.Destroy) {
				Singleton<UserData>.Instance.RemoveToTaskList (Singleton<UserData>.Instance.TaskList.Find (t => t.Id == task.Id));
			}
		}
	}

	void CheckeIsRemovedTask(JsonData js) {
		List<int> taskIdList = new List<int> ();
		for (int i = 0; i < js.Count; i++) {
			JsonData json = js [i];
			// Collects the ids of entries whose raw class value is 0. Local Day-class tasks whose
			// id is not among them are then dropped.
			if (json.Keys.Contains ("class") && int.Parse(json ["class"].ToString ()) == 0) {
				int id = int.Parse (json ["id"].ToString ());
				taskIdList.Add (id);
			}
		}
		// Walking backwards means a removal from TaskList cannot shift an entry that has not been
		// visited yet.
		for (int i = Singleton<UserData>.Instance.TaskList.Count - 1; i >= 0; i--) {
			if (Singleton<UserData>.Instance.TaskList [i].TaskClass == TaskClass.Day) {
				int taskId = Singleton<UserData>.Instance.TaskList [i].Id;
				if (!taskIdList.Contains (taskId)) {
					Singleton<UserData>.Instance.RemoveToTaskList (Singleton<UserData>.Instance.TaskList [i]);
				}
			}
		}
	}

	void resetTaskList(TaskItem task) {
		if (task.TaskClass == TaskClass.Day) {
			isResetTaskList = true;
		}
	}

}
