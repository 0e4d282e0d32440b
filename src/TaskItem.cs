/// <summary>
/// Plain data holder for one task, filled by TaskInfo.analysisData from the server's JSON and kept
/// in the UserData task list. Every property is a bare get and set with no checks. Any value is
/// stored as given, including enum values that no member names.
/// </summary>
public class TaskItem
{
	int id;
	string itemName;
	string taskDescripition;
	int taskCompleteTarget;//完成次数
	int rewardCounts;//每次奖励数量
	int nextTask;
	/// <summary>
	/// Filled from the reply's user_task_id key and kept apart from id.
	/// </summary>
	int user_task_id;
	/// <summary>
	/// Starts at 1, and analysisData never reads it from the reply, so parsed tasks keep 1 unless
	/// other code sets it.
	/// </summary>
	int taskCompleteAmount = 1;

	TaskClass taskClass;
	TaskType taskType;
	TaskPerformState taskPerformState;
	TaskCompleteTimeType taskCompleteTimeType;
	TaskRewardType taskRewardType;
	TaskLimitType taskLimitType;
	TaskCompletedManage taskCompletedManage;

	public int Id
	{
		get { return id; }
		set { id = value; }
	}

	public int User_Task_Id
	{
		get { return user_task_id; }
		set { user_task_id = value; }
	}

	public string ItemName
	{
		get { return itemName; }
		set { itemName = value; }
	}

	public int TaskCompleteAmount
	{
		get { return taskCompleteAmount; }
		set { taskCompleteAmount = value; }
	}

	public string TaskDescripition
	{
		get { return taskDescripition; }
		set { taskDescripition = value; }
	}

	public int TaskCompleteTarget
	{
		get { return taskCompleteTarget; }
		set { taskCompleteTarget = value; }
	}

	public int RewardCounts
	{
		get { return rewardCounts; }
		set { rewardCounts = value; }
	}

	public int NextTask
	{
		get { return nextTask; }
		set { nextTask = value; }
	}

	public TaskClass TaskClass
	{
		get { return taskClass; }
		set { taskClass = value; }
	}

	public TaskType TaskType
	{
		get { return taskType; }
		set { taskType = value; }
	}

	public TaskPerformState TaskPerformState
	{
		get { return taskPerformState; }
		set { taskPerformState = value; }
	}

	public TaskCompleteTimeType TaskCompleteTimeType
	{
		get { return taskCompleteTimeType; }
		set { taskCompleteTimeType = value; }
	}

	public TaskRewardType TaskRewardType
	{
		get { return taskRewardType; }
		set { taskRewardType = value; }
	}

	public TaskLimitType TaskLimitType
	{
		get { return taskLimitType; }
		set { taskLimitType = value; }
	}

	public TaskCompletedManage TaskCompletedManage
	{
		get { return taskCompletedManage; }
		set { taskCompletedManage = value; }
	}
}
