/*
 * Shows the online leaderboard panel and asks for a nickname on the player's first visit. Start
 * caches child objects, hides the input panel and calls CheckNickName. CheckNickName either
 * animates the nickname input in or requests the list at once; the input's OK and Cancel both end
 * in getRank. The network reply comes back through the rankHandler event, which Awake wires to
 * handleRank. handleRank builds one row per entry and centres the grid on the player's row, and
 * closing the panel destroys it and notifies whichever parent menu component is present.
 */
using UnityEngine;
using System.Collections;

public class UIRank : MonoBehaviour
{
    private GameObject inputObj = null;
    private UITexture texInput = null;
    private GameObject btnOkObj = null;
    private GameObject btnCancelObj = null;
    private GameObject spriteNameObj = null;
    private UILabel labelInput = null;
    private UIInput inputField = null;
    private GameObject rankGrid = null;
    private GameObject bgObj = null;
    private GameObject btnReturnObj = null;
    private GameObject rankItemObj = null;
    private UIGrid grid = null;
    private string inputTip;
    private GameObject labelRequstRankObj = null;
    /// <summary>
    /// Holds the most recently awakened panel; Awake overwrites it each time a panel is created.
    /// </summary>
    public static UIRank instance;
    /// <summary>
    /// Row built for the player's own entry, set by handleRank and null until then; used as the
    /// centring target.
    /// </summary>
    GameObject myRankObj;

    void Awake()
    {
        // Subscribing in Awake puts the handler in place before Start runs, since Start can reach
        // getRank, which passes rankHandler to the request.
        rankHandler += handleRank;
        instance = this;
    }

    void Start()
    {
        // Any of the three Chinese system languages shows the Chinese background; every other
        // language shows the English one.
        if (Application.systemLanguage == SystemLanguage.Chinese
            || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            gameObject.transform.FindChild("RankBg_EN").gameObject.SetActive(false);
            gameObject.transform.FindChild("RankBg_CH").gameObject.SetActive(true);
        }
        else
        {
            gameObject.transform.FindChild("RankBg_CH").gameObject.SetActive(false);
            gameObject.transform.FindChild("RankBg_EN").gameObject.SetActive(true);
        }

        labelRequstRankObj = transform.FindChild("labelRequstRank").gameObject;
        labelRequstRankObj.SetActive(false);       

        btnReturnObj = transform.FindChild("btnReturn").gameObject;
        btnReturnObj.SetActive(true);

        inputObj = transform.FindChild("input").gameObject;
        texInput = inputObj.GetComponent<UITexture>();
        inputField = inputObj.GetComponent<UIInput>();
        // The prompt is also kept in inputTip, so OnClickInputOK can tell the untouched
        // placeholder apart from a typed name.
        inputField.label.text = inputTip = Singleton<LanguageManager>.Instance.getValue("請輸入暱稱");
		btnOkObj = inputObj.transform.FindChild("btnOK").gameObject;
        btnCancelObj = inputObj.transform.FindChild("btnCancel").gameObject;
        spriteNameObj = inputObj.transform.FindChild("spriteName").gameObject;
        labelInput = inputObj.transform.FindChild("labelInput").gameObject.GetComponent<UILabel>() ;
        btnOkObj.SetActive(false);
        btnCancelObj.SetActive(false);
        spriteNameObj.SetActive(false);
        // The label starts fully transparent; showBtnOk raises its alpha to 1 once the reveal
        // tween completes.
        labelInput.color = new Color(1f, 1f, 1f, 0f);
        inputObj.SetActive(false);       
        rankGrid = transform.FindChild("rankList/Grid").gameObject;
        grid = rankGrid.GetComponent<UIGrid>();
        CheckNickName();
    }
        
    public void OnClickReturn()
    {
        GlobalManager.GloNowBackClick = BackClickState.Menu;
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        CloseRankPanel();
    }

    /// <summary>
    /// The first-visit flag is cleared before the input is shown, so on any later visit, even after
    /// a cancel, the list is requested directly.
    /// </summary>
    public void CheckNickName()
    {
        if (Singleton<UserData>.Instance.IsFirstEnterRank)
        {
            Singleton<UserData>.Instance.IsFirstEnterRank = false;
            showInputField();
        }
		else 
		{
	        getRank();
		}       
    }

    void getRank()
    {
        labelRequstRankObj.SetActive(true);
        labelRequstRankObj.GetComponent<UILabel>().text = Singleton<LanguageManager>.Instance.getValue("正在請求數據...");
        // The result arrives later through rankHandler; handleRank treats a null list as a failed
        // request.
        NetworkManager.instance.getRankingList(rankHandler, 20, 20);          
    }

    /// <summary>
    /// iTween.ValueTo drives a value from 0 to 1 over 0.5 s, calling changeSpriteInputAmount by
    /// name on each update and showBtnOk on completion, so those names must match the methods
    /// below.
    /// </summary>
    void showInputField()
    {
        inputObj.SetActive(true);
        Hashtable args = new Hashtable();
        args.Add("from", 0);
        args.Add("to", 1);
        args.Add("time", 0.5f);
        args.Add("easetype", iTween.EaseType.easeInExpo);
        args.Add("onupdate", "changeSpriteInputAmount");
        args.Add("oncomplete", "showBtnOk");
        args.Add("oncompletetarget", gameObject);
        iTween.ValueTo(gameObject, args);
    }
   
    void changeSpriteInputAmount(float value)
    {
        texInput.fillAmount = value;
    }

    void showBtnOk()
    {
        btnOkObj.SetActive(true);
        btnCancelObj.SetActive(true);
        spriteNameObj.SetActive(true);
        labelInput.color = new Color(1f, 1f, 1f, 1f);
    }

    public void OnClickInputOK()
    {
        // Empty text or the unchanged prompt makes the click do nothing, and the input stays open.
        if (string.IsNullOrEmpty(inputField.label.text) == true
            || inputField.label.text.Equals(inputTip) == true)
        {
            return;
        }
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        inputObj.SetActive(false);
        // The nickname is stored before the list is requested.
        Singleton<UserData>.Instance.NickName = inputField.label.text;        
        getRank();    
    }

    void CloseRankPanel()
    {
        // Destroy is deferred to the end of the frame, so transform.parent is still readable
        // below; the parent may carry either menu component, or both.
        Destroy(gameObject);
        UIMainMenu m = transform.parent.GetComponent<UIMainMenu>();
        MainUI ui = transform.parent.GetComponent<MainUI>();
        if (null != m)
        {
            m.OnReturnFromRank();
        }
        if (null != ui)
        {
            ui.OnReturnFromRank();
        }
    }

	public void OnClickInputCancel()
	{
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        inputObj.SetActive(false);
        getRank();
	}

    /// <summary>
    /// rankList[0] is the player's own entry and the board rows start at index 1. The row whose
    /// Ranking equals rankList[0].Ranking uses the myRank prefab. Each row sits below the previous
    /// one by its sprite height: with 60-high rows, the first is at y = -60 and the second at -120.
    /// </summary>
    private void handleRank(System.Collections.Generic.List<UserInfo> rankList)
    {
        // The panel may have been closed while the request was pending.
        if (null == this)
        {
            return;
        }
        if (null != btnReturnObj)
        {
            btnReturnObj.SetActive(true);          
        }
        if (null == rankList)
        {
            // On failure the request label stays visible with the failure text, and the return
            // button is still enabled.
            labelRequstRankObj.GetComponent<UILabel>().text = Singleton<LanguageManager>.Instance.getValue("數據請求失敗");
            return;
        }
        labelRequstRankObj.SetActive(false);
        UILabel labelRank, labelNickName, labelBestScore;
        UISprite spriteFlag;
        float heights = 0f;
        UserInfo myRank = rankList[0];
        for (int i = 1; i < rankList.Count; i++)
        {
            GameObject rankItemObj;
            if (rankList[i].Ranking == myRank.Ranking)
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
        }
        // Centring happens only when one of the rows matched the player's ranking.
        if (myRankObj)
        {          
            UICenterOnChild centerOnChild = rankGrid.GetComponent<UICenterOnChild>();
            // The callback disables UICenterOnChild once centring finishes, so the list stops
            // snapping back to the player's row.
            centerOnChild.onFinished = OnCenterFinishedCallback;
            centerOnChild.CenterOn(myRankObj.transform);
        }
        // Releases assets no longer referenced after the row prefabs were loaded.
        Resources.UnloadUnusedAssets();
    }

	public void OnCenterFinishedCallback()
	{
		rankGrid.GetComponent<UICenterOnChild> ().enabled = false;
	}
    /// <summary>
    /// handleRank is added to this event in Awake, and the event is handed to the network request
    /// as its reply callback.
    /// </summary>
    public event eventRank rankHandler;
}
