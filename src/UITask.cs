/*
 * Builds the daily task list from the task list stored in UserData and lets the player claim
 * rewards for finished tasks. Start caches the grid and the reward popup, then judgeTaskList
 * either shows a failure label when no list is stored or calls getTask. getTask adds one row per
 * Day task, and judgeCurrentItemState sets that row's state through the fields getTask has just
 * assigned, wiring the claim button to getReward with the task as its argument. A claim grants the
 * reward through TaskManager, records the task id, shows the reward popup and switches that row to
 * its claimed look.
 */
using UnityEngine;

public class UITask : MonoBehaviour {

	/// <summary>
	/// These row child fields are overwritten for each row, so they refer only to the row most
	/// recently built or refreshed.
	/// </summary>
	GameObject requestFailLbel;
	GameObject taskGrid;
	GameObject getRewardBtn;
	GameObject rewardLabel;
	GameObject rewardCounts;
	GameObject taskDescription;
	GameObject multiplicationLabel;
	GameObject achieveTaskLabel;

	GameObject taskReward;

	UISprite taskIcon;

	void Start()
	{
		requestFailLbel = transform.FindChild("labelRequstTask").gameObject;
		requestFailLbel.SetActive (false);

		taskGrid = transform.FindChild ("TaskList/Grid").gameObject;

		taskReward = transform.FindChild ("UITaskReward").gameObject;

		judgeTaskList ();
	}

	/// <summary>
	/// 判断本地是否储存任务列表.
	/// </summary>
	void judgeTaskList()
	{
		if (null == Singleton<UserData>.Instance.TaskList)
		{
            requestFailLbel.SetActive(true);
			requestFailLbel.GetComponent<UILabel>().text = Singleton<LanguageManager>.Instance.getValue("數據請求失敗");
		} 
		else
		{
			requestFailLbel.SetActive(false);
			getTask ();
		}
	}

	/// <summary>
	/// Gets the task on the next interface.初始化任务界面
	/// </summary>
	void getTask()
	{
		float heights = 0;

		for (int i = 0;i < Singleton<UserData>.Instance.TaskList.Count;i ++)
		{
			GameObject obj;
			TaskItem task = Singleton<UserData>.Instance.TaskList[i];
			if(task.TaskClass==TaskClass.Day)
			{
				obj = Singleton<AssetManager>.Instance.LoadUI ("taskItem");
				obj.transform.parent = taskGrid.transform;
				// Each row is named after task.ItemName so that refreshTaskUI can find it again by
				// name.
				obj.name =task.ItemName;
				obj.transform.position = Vector3.zero;
				obj.transform.rotation = Quaternion.identity;
				obj.transform.localScale = Vector3.one;
				obj.AddComponent<UIDragScrollView>();
				float height = obj.GetComponent<UISprite>().height;
				heights -= height;
				obj.transform.localPosition = new Vector3(0,heights,0);
				
				taskIcon = obj.transform.FindChild("taskIcon").GetComponent<UISprite>();
				taskDescription = obj.transform.FindChild("taskDescription").gameObject;
				rewardCounts = obj.transform.FindChild("rewardCount").gameObject;
				achieveTaskLabel = obj.transform.FindChild("acheive").gameObject;
				getRewardBtn = obj.transform.FindChild("getRewardBtn").gameObject;
				rewardLabel = obj.transform.FindChild("rewardLabel").gameObject;
				multiplicationLabel = obj.transform.FindChild("multiplicationLabel").gameObject;

				// The icon's sprite name is the task type's numeric value written as a string.
				taskIcon.spriteName = ((int)task.TaskType).ToString ();
				taskDescription.GetComponent<UILabel>().text = getTaskDescription(task.Id);
				rewardCounts.GetComponent<UILabel>().text = task.RewardCounts.ToString();

				// Must run after the field assignments above, because it reads them to change this
				// row.
				judgeCurrentItemState(task);
			}

		}
	}

	/// <summary>
	/// 判断当前选项的状态，即未完成/完成未领取/已领取.
	/// </summary>
	/// <param name="task">Task.</param>
	void judgeCurrentItemState(TaskItem task)
	{
		// Tasks that are not complete keep the prefab's default layout.
		bool isComplete = Singleton<TaskManager>.Instance.judgeIsCompleteTask(task);

		if (isComplete)  //完成
		{
			bool isGet= Singleton<TaskManager>.Instance.judgeIsGetReward(task);
			if(!isGet) //未领取奖励
			{
				multiplicationLabel.SetActive(false);
				rewardCounts.SetActive(false);
				getRewardBtn.SetActive(true);

				// NGUI's EventDelegate binds the public method getReward by name, and parameter 0
				// carries this row's task, so each button claims its own task.
				EventDelegate d = new EventDelegate(this,"getReward");

				d.parameters[0].value = task;

				getRewardBtn.GetComponent<UIButton>().onClick.Add(d);

			}
			else
			{
				multiplicationLabel.SetActive(false);
				rewardCounts.SetActive(false);
				rewardLabel.SetActive(false);

				achieveTaskLabel.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 获取任务描述
	/// </summary>
	/// <returns>The task description.</returns>
	/// <param name="taskId">Task identifier.</param>
	string getTaskDescription(int taskId)
	{
		// Task ids 1 to 8 map to localized description keys; any other id gives an empty
		// description.
		string des = string.Empty;

		switch (taskId) {

		case 1:
            des = Singleton<LanguageManager>.Instance.getValue("登陸遊戲");
			break;
		case 2:
            des = Singleton<LanguageManager>.Instance.getValue("靈巧蝌蚪");
			break;
		case 3:
            des = Singleton<LanguageManager>.Instance.getValue("勤奮蝌蚪");
			break;
		case 4:
            des = Singleton<LanguageManager>.Instance.getValue("每日遊戲");
			break;
		case 5: 
            des = Singleton<LanguageManager>.Instance.getValue("貪吃蝌蚪");
			break;
		case 6: 
            des = Singleton<LanguageManager>.Instance.getValue("吃貨蝌蚪");
			break;
		case 7: 
            des = Singleton<LanguageManager>.Instance.getValue("勇士蝌蚪");
			break;
		case 8: 
            des = Singleton<LanguageManager>.Instance.getValue("暴走蝌蚪");
			break;
		default:
			des = string.Empty;
			break;
		}

		return des;
	}

	/// <summary>
	/// 子项执行领取奖励方法
	/// </summary>
	/// <param name="task">Task.</param>
	public void getReward(TaskItem task)
	{
		// Grants the reward, records the id as claimed, shows the popup and then refreshes the
		// row, which is found by ItemName.
		Singleton<TaskManager>.Instance.getReward(task);
		Singleton<UserData>.Instance.AddGetedRewardTaskIds(task.Id);
        showUITaskReward(task);
		refreshTaskUI (task);
	}


	/// <summary>
	/// 返回主场景按钮.
	/// </summary>
	public void btnExit()
	{
        GlobalManager.GloNowBackClick = BackClickState.Menu;
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
		Destroy (gameObject);
	}

	/// <summary>
	/// Points the shared row fields at the claimed row, then shows the achieved label and hides the
	/// button and the reward label.
	/// </summary>
	void refreshTaskUI(TaskItem task)
	{
		GameObject item = taskGrid.transform.FindChild(task.ItemName).gameObject;

		achieveTaskLabel = item.transform.FindChild ("acheive").gameObject;
		getRewardBtn = item.transform.FindChild ("getRewardBtn").gameObject;
		rewardLabel = item.transform.FindChild ("rewardLabel").gameObject;

		achieveTaskLabel.SetActive (true);
		getRewardBtn.SetActive (false);
		rewardLabel.SetActive (false);
	}

	/// <summary>
	/// Shows the claimed task's reward count; rewardExitBtn hides the popup again.
	/// </summary>
	void showUITaskReward(TaskItem task)
	{
		taskReward.SetActive (true);
		taskReward.transform.FindChild ("BG/RewardCount").gameObject.GetComponent<UILabel> ().text = task.RewardCounts.ToString ();
	}

	public void rewardExitBtn()
	{
		taskReward.SetActive (false);
	}
}
