/// <summary>
/// States and kinds shared by the game's scripts. Where a value is stored or compared as an int,
/// the order matters and is noted.
/// </summary>
public enum GameState { None, Playing, Pause, Resume, GameOver, RightGuide, LeftGuide }

public enum RoleState { None, SafeMode }

public enum GameType { None, NormalType, ChallengeType }

public enum BackClickState { Menu, Rank, Shop, Task }

public enum SdkType { AnySDK }

public enum AudioEffectType { None, Normal, WaterWave, Stamp }

public enum PurchaseItemType { Role }

/// <summary>
/// Indexes GlobalManager.GloSeasonMusicName and GloSeasonSpriteName, so keep this order.
/// </summary>
public enum FourSeasonsState { Spring, Summer, Autumn, Winter }

/// <summary>
/// The stages of a run: each season has a fixed head chunk, a body of random chunks and a tail.
/// </summary>
public enum SeasonState
{
    SpringHead, Spring, SpringTail,
    SummerHead, Summer, SummerTail,
    AutumnHead, Autumn, AutumnTail,
    WinterHead, Winter, WinterTail,
    MidWinter,
    LateWinterHead, LateWinter, LateWinterTail
}

public enum LotusGroupState { SpringEasy, SpringHard, Summer, Autumn, Winter, MidWinter, LateWinter }

/// <summary>
/// Statistic ids of GameData.statisticalData: deads adds to DaySwimM (0), smCounter to SwimM (1).
/// </summary>
public enum GAParametersName { deads, smCounter }

/// <summary>
/// Task ids passed to TaskManager.checkTaskList.
/// </summary>
public static class GameParamsName
{
    public const int task_day_once_swimM = 2;
    public const int task_day_acc_swimM = 3;
}

/// <summary>
/// TaskInfo treats class 0 as the daily tasks.
/// </summary>
public enum TaskClass { Day = 0, Activity }

public enum TaskCompleteTimeType { Permanent, Day }

/// <summary>
/// A task sent without a state is an ordinary one, so Destroy is not 0.
/// </summary>
public enum TaskPerformState { Normal, Destroy }

// The following carry the server's integers as they are.
public enum TaskType { }

public enum TaskRewardType { }

public enum TaskLimitType { }

public enum TaskCompletedManage { }
