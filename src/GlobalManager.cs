using UnityEngine;

/// <summary>
/// Static state shared across the session; the values last until the process ends unless code
/// resets them.
/// </summary>
public class GlobalManager 
{
    /// <summary>
    /// 声音名字
    /// </summary>
    public static string GloAudioLandscapeName = "A02 Forest Wind A";
    /// <summary>
    /// Each name must match the name of an AudioClip asset in AudioManager.ArrayAudioClip.
    /// </summary>
    public static string GloAudioButtonName = "S01 Button A";
    public static string GloAudioStartName = "S02 Start Ring A";
    public static string GloAudioMoveName = "S03 Moving A";
    /// <summary>
    /// Indexed in season order: spring, summer, autumn, winter. Keep the same length and order as
    /// GloSeasonSpriteName.
    /// </summary>
    public static string[] GloSeasonMusicName =new string[]{ "M03 T01 Spring B", "M04 T02 Summer A", "M05 T03 Autumn A","M06 T04 Winter A" };

    /// <summary>
    /// Sprite names are indexed by the same season order as the music names above.
    /// </summary>
    public static string[] GloSeasonSpriteName = new string[] { "chun", "xia", "qiu", "dong"};

    /// <summary>
    /// 游戏当前状态
    /// </summary>
    public static GameState GloCurrentGameState=GameState.None;
    /// <summary>
    /// 春季
    /// </summary>
    public static int GloSeasonSpringDistance = 200;
    /// <summary>
    /// 夏季
    /// </summary>
    public static int GloSeasonSummerDistance = 200;
    /// <summary>
    /// 秋季
    /// </summary>
    public static int GloSeasonAutumnDistance = 200;
    /// <summary>
    /// 冬季
    /// </summary>
    public static int GloSeasonWinterDistance = 200;

    /// <summary>
    /// 隆冬
    /// </summary>
    public static int GloSeasonMidWinterDistance = 200;
    public static int GloSeasonLateWinterDistance = 150;

    public static int GloEnterSeasonDistance=0;
    /// <summary>
    /// 本次旅途距离
    /// </summary>
    public static int GloCurrentDistance =0;
    /// <summary>
    /// 角色死亡坐标
    /// </summary>
    public static float GloRoleDeadPosY=0;
    /// <summary>
    /// 角色当前状态
    /// </summary>
    public static RoleState GloRoleCurrentState = RoleState.None;
    /// <summary>
    /// 复活次数
    /// </summary>
    public static int GloReviveCount=0;
    /// <summary>
    /// 可复活次数
    /// </summary>
    public static int GloCanReviveCount = 3;
    /// <summary>
    /// 看广告免费复活次数
    /// </summary>
    public static int GloCanReviveCountForFree=1;
    //赚取点数超过  后才开始免费次数1次
    public static int GloFirstReviveForFree = 300;
    /// <summary>
    /// 复活需花费精灵数
    /// </summary>
    public static int GloNeedEphemeraCountToRevive = 1;

    /// <summary>
    /// 一盘游戏获取精灵数
    /// </summary>
    public static int OneGameGetEphemeraCount = 0;

    public static bool IsTrueForADS = false;

    /// <summary>
    /// 当前排行
    /// </summary>
    public static int GloCurrentRanks = 0;

    /// <summary>
    /// 选中的复活角色Id
    /// </summary>
    public static int GloSelectedRoleId = 0;

    public static SdkType GloCurrentSdkType = SdkType.AnySDK;

    /// <summary>
    /// 当前游戏所在季节
    /// </summary>
    public static SeasonState GloCurrentSeason = SeasonState.Spring;

    /// <summary>
    /// 下次游戏等级
    /// </summary>
    public static SeasonState GloNextSeason = SeasonState.Spring;

    /// <summary>
    /// 是否是向导模式
    /// </summary>
    public static GameType CurrenGameType = GameType.None;

    /// <summary>
    /// 回退设置
    /// </summary>
    public static BackClickState GloNowBackClick = BackClickState.Menu;

}
