/*
 * Starts and ends the TalkingData analytics session with this object's lifetime and exposes static
 * wrappers for account, event and mission calls. Every method returns early in the editor, so only
 * device builds report anything.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TalkingDataSDK : MonoBehaviour
{
    private String appId = "YOUR_TALKINGDATA_APP_ID";
    public static TDGAAccount account;

    public static string strChannel = "GooglePlay";

    void Awake()
    {
        if (Application.isEditor) return;
        TalkingDataGA.OnStart(appId, strChannel);
    }
    void Start()
    {
        if (Application.isEditor) return;
        // Start runs after Awake has called OnStart, so the session exists before the account is
        // set.
        SetTDAccount();
    }

    public static void SetTDAccount()
    {
        if (Application.isEditor) return;
        account = TDGAAccount.SetAccount(Singleton<UserData>.Instance.UserId);
        // The account always gets the user id; a nickname is added only when it is not empty.
        if (Singleton<UserData>.Instance.NickName != string.Empty)
        {
            account.SetAccountName(Singleton<UserData>.Instance.NickName);
        }
    }

    void OnDestroy()
    {
        if (Application.isEditor) return;
        TalkingDataGA.OnEnd();
    }
    /// <summary>
    /// 事件统计，更详尽的参数
    /// </summary>
    /// <param name="eventId">用户自定义事件名称</param>
    /// <param name="dic">向event中赋予参数</param>
    public static void OnEvent(string eventId, Dictionary<string, object> dic)
    {
        if (Application.isEditor) return;
        // Passes the event name and its parameter dictionary straight through to TalkingDataGA.
        TalkingDataGA.OnEvent(eventId, dic);
    }

    //missionBegin  missionName 任务名称
    public static void OnMissionBegin(string missionName)
    {
        if (Application.isEditor) return;
        TDGAMission.OnBegin(missionName);
    }

    //missionEnd  missionName 任务名称
    public static void OnMissionEnd(string missionName)
    {
        if (Application.isEditor) return;
        // Ending a mission is reported as a completion.
        TDGAMission.OnCompleted(missionName);
    }
}
