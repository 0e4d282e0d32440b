/*
 * Shows the revive offer after a run ends: a five-second countdown bar and, when the revive
 * ranking reply has data, a short slice of the board around the player with the score gap to the
 * entry above. Start caches children, fills in the revive cost, sends the ranking request through
 * handleRank and starts the countdown tween. If the countdown completes, gameOver reports game
 * over and destroys the panel. A revive click first sets isBtnReviveClicked so that a late ranking
 * reply is ignored, then spends the cost, updates statistics and achievements, and resumes play.
 */
using UnityEngine;
using System.Collections;

public class UIRevive : MonoBehaviour {

	private UISprite labelCounterProgress = null;
	private UILabel labelEphemeraCount = null;
	private GameObject counterProgressObj = null;
	private GameObject rankGrid = null;
	private UILabel labelM = null;
    private GameObject rankObj = null;

	/// <summary>
	/// Wired to handleLocalRank in Start and passed to the ranking request as its callback.
	/// </summary>
	private eventRank handleRank;

    /// <summary>
    /// Once set, handleLocalRank ignores any ranking reply that arrives later.
    /// </summary>
    private bool isBtnReviveClicked = false;

	/// <summary>
	/// Copy of the last non-empty reply; index 0 is the player's own entry, and showRank depends on
	/// that.
	/// </summary>
	private System.Collections.Generic.List<UserInfo> rankList = new System.Collections.Generic.List<UserInfo>();

	GameObject myRankObj;

	// Use this for initialization
	void Start () {
        rankObj = transform.FindChild("rank").gameObject;
        rankGrid = transform.FindChild("rank/rankList/Grid").gameObject;
        rankObj.SetActive(false);
		counterProgressObj = transform.FindChild("progress/fg").gameObject;
		labelCounterProgress = counterProgressObj.GetComponent<UISprite> ();
		labelEphemeraCount = transform.FindChild("ephemera/count").GetComponent<UILabel>();
        // Shows the same global cost that OnBtnReviveClick later deducts.
        labelEphemeraCount.text = GlobalManager.GloNeedEphemeraCountToRevive.ToString();
        labelM = transform.FindChild("rank/tip/m").GetComponent<UILabel>();
        handleRank += handleLocalRank;
        getRankList();
        CountDown();
    }

    #region Rank

    void getRankList()
    {
        NetworkManager.instance.getReviveRankingList(handleRank);
    }
    
    void handleLocalRank(System.Collections.Generic.List<UserInfo> list)
    {
        if (isBtnReviveClicked)
        {
            return;
        }
		if (null == list)
            return;
		// An empty list leaves any earlier data in rankList unchanged; with none there is nothing
		// to show.
		if (list.Count != 0)
		{
			rankList.Clear ();
			for (int i = 0; i < list.Count; i++)
			{
				rankList.Add(list[i]);
			}
		}
        if (null == this || rankList.Count == 0)
        {
            return;
        }
        if (null != rankObj)
        {
            rankObj.SetActive(true);
        }
        showRank();
    }

	#endregion
    #region CountDown

    /// <summary>
    /// iTween drives the value from 1 to 0 over 5 s, calling updateProgress by name on each update
    /// and gameOver when it completes.
    /// </summary>
    void CountDown()
    {
        Hashtable args = new Hashtable();
        args.Add("from", 1);
        args.Add("to", 0);
        args.Add("time", 5);
        args.Add("onupdate", "updateProgress");
        args.Add("oncomplete", "gameOver");
        args.Add("oncompletetarget", gameObject);
        iTween.ValueTo(gameObject, args);
    }

    void updateProgress(float value)
    {
        labelCounterProgress.fillAmount = value;
    }

    void gameOver()
    {
        // UIManager is notified before this panel is destroyed.
        UIManager.instance.OnGameOver();
        Destroy(gameObject);
    }

    #endregion

    public void OnBtnReviveClick()
    {
        isBtnReviveClicked = true;
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName, AudioEffectType.Normal);
        StopCoroutine("CountDown");
        // Spends the cost shown on the label, then updates tasks, statistics and the revive-count
        // achievement before play resumes.
        UIManager.instance.DecreaseEphemeraCount(GlobalManager.GloNeedEphemeraCountToRevive);
        Singleton<TaskManager>.Instance.checkTaskList(7, Singleton<UserData>.Instance.DayReviveCount);
        TDGAItem.OnPurchase("消耗浮游", 1, GlobalManager.GloNeedEphemeraCountToRevive);
        Singleton<GameData>.Instance.statisticalData(6, 1);
        Singleton<GameData>.Instance.statisticalData(7, 1);
        Singleton<AchievementsManager>.Instance.UnlockReviveCount(Singleton<UserData>.Instance.RevivieCount);
        UIManager.instance.OnRevive();
        Destroy(gameObject);
    }


    void showRank()
    {
        UILabel labelRank, labelNickName, labelBestScore;
        UISprite spriteFlag;
        float heights = 0f;
        // Searches for the first board row, from index 1, whose Ranking matches the player's entry
        // at index 0; k ends as that row's index.
        UserInfo myRank = rankList[0];
        int k = 1;
        for (k = 1; k < rankList.Count; k++)
        {
            UserInfo r = rankList[k];
            if (r.Ranking == myRank.Ranking)
            {
                break;
            }
        }
        // With no board row for the player there is nowhere to place it, and the rank stays hidden.
        if (k == rankList.Count)
        {
            rankObj.SetActive(false);
            return;
        }
        myRank = rankList[k];
        UserInfo nearRank = null;
        int j = k - 1;

        // nearRank is the row directly above the player. With j = 0 it is the player's own entry,
        // so the label shows 0. Otherwise the label shows the gap: for example, BestScore 1200
        // against BestDistance 1000 shows 200.
        nearRank = rankList[j];
		if (j >= 1) 
		{
			labelM.text = (nearRank.BestScore - Singleton<UserData>.Instance.BestDistance).ToString ();
		}
		else
		{
			labelM.text = "0";
		}
        int start = 1;
        // Shows up to three rows above the player. For example, with k = 6, j = 5 and start = 3,
        // rows 3 to 6 are drawn, making shownRows 4.
        if (j >= 0 && j < 3)
        {
            // With j from 0 to 2, drawing starts at index 1: for k = 2 and j = 1, rows 1 and 2 are
            // drawn and shownRows is 2.
            start = 1;
        }
        else if (j >= 3)
        {
            start = j - 2;
        }
        int shownRows = 0;
        // Row k, the player's own row, uses the myRank prefab and the rows above it use rankItem.
        // Each row is stacked below the previous one by its sprite height.
        for (int i = start; i <= k; i++)
        {
            GameObject rankItemObj;
            if (i == k)
            { 
                rankItemObj = Singleton<AssetManager>.Instance.LoadUI("myRank");
                myRankObj = rankItemObj;
            }
            else
            {
                rankItemObj = Singleton<AssetManager>.Instance.LoadUI("rankItem");
            }
            rankItemObj.transform.parent = rankGrid.transform;
            rankItemObj.transform.position = Vector3.zero;
            rankItemObj.transform.rotation = Quaternion.identity;
            rankItemObj.transform.localScale = Vector3.one;
            rankItemObj.AddComponent<UIDragScrollView>();
            float height = rankItemObj.GetComponent<UISprite>().height;
            heights -= height;
            rankItemObj.transform.localPosition = new Vector3(0, heights, 0);

            labelRank = rankItemObj.transform.FindChild("rank").GetComponent<UILabel>();
            labelNickName = rankItemObj.transform.FindChild("nickName").GetComponent<UILabel>();
            labelBestScore = rankItemObj.transform.FindChild("bestScore").GetComponent<UILabel>();
            spriteFlag = rankItemObj.transform.FindChild("country/flag").GetComponent<UISprite>();

            UserInfo rankItem = rankList[i];
            labelRank.text = rankItem.Ranking.ToString();
            labelNickName.text = rankItem.NickName;
            labelBestScore.text = rankItem.BestScore.ToString();
            // If the atlas has no sprite named after the country, the flag falls back to
            // "default".
            UISpriteData spriteData = spriteFlag.atlas.GetSprite(rankItem.Country);
            if (null != spriteData)
            {
                spriteFlag.spriteName = rankItem.Country;
            }
            else
            {
                spriteFlag.spriteName = "default";
            }
            shownRows++;
        }
        int viewRows = 5;
        // Pads the view to 5 rows with entries below the player, bounded by the end of the list.
        // With shownRows 4, one extra row is added.
        int extraRank = viewRows - shownRows;
        for (int i = k + 1; i <= k + extraRank && i < rankList.Count; i++)
        {
            // Rows below the player always use the plain rankItem prefab and continue the same
            // downward stacking.
            GameObject rankItemObj = Singleton<AssetManager>.Instance.LoadUI("rankItem");
            rankItemObj.transform.parent = rankGrid.transform;
            rankItemObj.transform.position = Vector3.zero;
            rankItemObj.transform.rotation = Quaternion.identity;
            rankItemObj.transform.localScale = Vector3.one;
            rankItemObj.AddComponent<UIDragScrollView>();
            float height = rankItemObj.GetComponent<UISprite>().height;
            heights -= height;
            rankItemObj.transform.localPosition = new Vector3(0, heights, 0);
            labelRank = rankItemObj.transform.FindChild("rank").GetComponent<UILabel>();
            labelNickName = rankItemObj.transform.FindChild("nickName").GetComponent<UILabel>();
            labelBestScore = rankItemObj.transform.FindChild("bestScore").GetComponent<UILabel>();
            spriteFlag = rankItemObj.transform.FindChild("country/flag").GetComponent<UISprite>();
            UserInfo rankItem = rankList[i];
            labelRank.text = rankItem.Ranking.ToString();
            labelNickName.text = rankItem.NickName;
            labelBestScore.text = rankItem.BestScore.ToString();
            UISpriteData spriteData = spriteFlag.atlas.GetSprite(rankItem.Country);
            if (null != spriteData)
            {
                spriteFlag.spriteName = rankItem.Country;
            }
            else
            {
                spriteFlag.spriteName = "default";
            }
        }
        // Releases assets no longer referenced after the row prefabs were loaded.
        Resources.UnloadUnusedAssets();
    }
}
