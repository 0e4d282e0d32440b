/*
 * Posts leaderboard requests to the rank endpoint as form data and turns the JSON reply into
 * UserInfo lists for a caller's eventRank callback. Each public get method swaps in a new list and
 * starts a coroutine. The coroutine reads the player's id, name, country and score from UserData,
 * waits for the reply, and calls back with null on a transport error or with the list once Parse
 * has filled it. The component survives scene loads.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Callback for a leaderboard request; receives null when the request fails, otherwise the
/// request's own list filled by Parse.
/// </summary>
public delegate void eventRank(List<UserInfo> list);

public class NetworkManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, so it stays null until this component's first Start has run.
	/// </summary>
	public static NetworkManager instance;
	string rankUrl = "http://www.gameserver.example/game/gate/tadpole/rank";
	string checkOrderURL = "http://203.0.113.10/game/anysdk/api/payment/check_order";

	List<UserInfo> rankingList = new List<UserInfo>();
	List<UserInfo> reviveRankingList = new List<UserInfo>();
	List<UserInfo> challengeRankingList = new List<UserInfo>();

	string order_id;
	GUIStyle style;

	void Awake () {
		DontDestroyOnLoad (gameObject);
	}

	void Start() {
		style = new GUIStyle();
		style.fontSize = 40;
		style.normal.textColor = Color.red;
		instance = this;
	}

	/// <summary>
	/// Returns the MD5 digest of the UTF-8 bytes as 32 lowercase hex characters. Each byte is
	/// printed with "x" and then padded, so byte 10 becomes "0a" rather than "a".
	/// </summary>
	public static string MD5(string myString) {
		var md5Service = new MD5CryptoServiceProvider();
		var bytes = Encoding.UTF8.GetBytes(myString);

		var hashVal = md5Service.ComputeHash(bytes);
		md5Service.Clear();

		string myStringMd5 = string.Empty;
		for (var i = 0; i < hashVal.Length; i++) {
			myStringMd5 += hashVal[i].ToString("x").PadLeft(2, '0');
		}

		return myStringMd5;
	}

	string msg1,msg2,msg3;

	/// <summary>
	/// Requests the standard board with toprows 10 and downrows 5.
	/// </summary>
	public void getReviveRankingList(eventRank handleRanking) {
		// Each request gets a new list, so a second request before the first returns keeps the
		// two responses apart.
		reviveRankingList = new List<UserInfo>();
		StartCoroutine(loadRankingData(handleRanking,reviveRankingList,10,5));
	}

	public void getChallengeRankingList(eventRank handleRanking,int rows) {
		challengeRankingList = new List<UserInfo>();
		StartCoroutine(loadChallengeRankingData(handleRanking,challengeRankingList,rows));
	}

	public void getRankingList(eventRank handleRanking,int topRows,int downRows) {
		rankingList = new List<UserInfo>();
		StartCoroutine(loadRankingData(handleRanking,rankingList,topRows,downRows));
	}


	///挑战赛专属请求
	IEnumerator loadChallengeRankingData(eventRank e,List<UserInfo> list,int rows) {
		
		// Differs from loadRankingData by sending action "cr", a single rows count, the best
		// challenge distance as score and the resurrection count.
		WWWForm form = new WWWForm ();
		form.AddField ("uid", Singleton<UserData>.Instance.UserId);
		form.AddField ("nickname", Singleton<UserData>.Instance.NickName);
		form.AddField ("channel", "GooglePlay");
		form.AddField ("country", Singleton<UserData>.Instance.Country);
		form.AddField ("rows", rows);
		form.AddField ("action", "cr");
		form.AddField ("score", Singleton<UserData>.Instance.BestChallengeDistance);
		form.AddField("count", Singleton<UserData>.Instance.ResurrectionCount);
		WWW w = new WWW (rankUrl, form);
		yield return w;
		if (! string.IsNullOrEmpty (w.error)) {
			e (null);
		} else {
			Parse (w.text,list);
			e (list);
		}

	}

	IEnumerator loadRankingData(eventRank e,List<UserInfo> list,int topRows = -1,int downRows =-1) {
		WWWForm form = new WWWForm ();
		form.AddField ("uid", Singleton<UserData>.Instance.UserId);
		form.AddField ("nickname", Singleton<UserData>.Instance.NickName);
		form.AddField ("channel", "test");
		form.AddField ("country", Singleton<UserData>.Instance.Country);
		form.AddField ("score", Singleton<UserData>.Instance.BestDistance);
		// Both limits at their default of -1 select a plain request for 30 rows with no action
		// field. Any other pair, such as 10 and 5, sends toprows, downrows and action "c" instead.
		if (topRows == -1 && downRows == -1) {
			form.AddField ("rows", 30);
		} else {
			form.AddField ("toprows", topRows);
			form.AddField ("downrows", downRows);
			form.AddField ("action", "c");
		}

		WWW w = new WWW (rankUrl, form);
		yield return w;
		if (! string.IsNullOrEmpty (w.error)) {
			e (null);
		} else {
			Parse (w.text, list);
			e (list);
		}
	}

	/// <summary>
	/// Appends to the given list rather than returning one. Empty or unparsable text leaves the
	/// list empty, and the callers still pass that empty list on as a non-null result.
	/// </summary>
	void Parse(string data,List<UserInfo> list) {
		if (string.IsNullOrEmpty (data)) {
			return;
		}
		JsonData jd = null;
		try
		{
			jd = JsonMapper.ToObject(data);
		}
		catch {}
		if (jd == null) {
			return;
		}
		// A top-level rank is the caller's own position. It goes in first as a UserInfo holding
		// only Ranking, so such a reply puts the player at index 0, ahead of the ranklist entries.
		if (jd.Keys.Contains ("rank")) {
			UserInfo myRank = new UserInfo ();
			myRank.Ranking = int.Parse (jd ["rank"].ToString ());
			list.Add (myRank);
		}
		if (jd.Keys.Contains ("ranklist")) {
			JsonData rankListJd = jd ["ranklist"];
			for (int i = 0; i < rankListJd.Count; i++) {
				UserInfo userInfo = new UserInfo ();
				JsonData rankJd = rankListJd [i];

				if (rankJd.Keys.Contains ("rank")) {
					// Going through ToString before int.Parse accepts the value whether the reply
					// sends it as a JSON number or as a numeric string.
					userInfo.Ranking = int.Parse (rankJd ["rank"].ToString ());
				}
				if (rankJd.Keys.Contains ("nickname")) {
					userInfo.NickName = (string)rankJd ["nickname"];
				}

				if (rankJd.Keys.Contains ("score")) {
					userInfo.BestScore = int.Parse (rankJd ["score"].ToString ());
				}

				if (rankJd.Keys.Contains ("country")) {
					userInfo.Country = (string)rankJd ["country"];
				}

				if(rankJd.Keys.Contains("count")){
					userInfo.reviveCount = Int32.Parse(rankJd["count"].ToString());
				}

				list.Add (userInfo);
			}
		}

	}
}
