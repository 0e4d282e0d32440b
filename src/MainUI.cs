/*
 * Drives the main menu screen. On Awake it stretches its widget over the UI root. On Start it
 * picks language-specific start buttons, gives a new player a generated nickname, hides the menu
 * list and the shop and task buttons, and begins fading in the background. The fade-in of the shop
 * and task buttons ends in resetBtnStartDefaultColor, which reveals the menu list and swaps its
 * button sprites for localized ones. Click handlers play a button sound and then either load a
 * panel prefab through the asset manager and attach it near this menu, or change shared user data,
 * audio and global state before loading the game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity.Example;
using UnityEngine.SocialPlatforms;

public class MainUI : MonoBehaviour
{
    private GameObject uiRootObj;
    private GameObject bestScoreObj;
    private UILabel labelBestDistance;
    private UILabel labelBestScoreTitle;

    private RoleShowTrigger roleShowTrigger;
    private UISprite spritRoleList;

    /// <summary>
    /// Set in Start to this object's parent, and used as the parent of the challenge rank panel.
    /// </summary>
    private GameObject nguiCameraObj;

    /// <summary>
    /// Start hides both buttons, and showMenus reactivates them for the fade-in.
    /// </summary>
    public GameObject OpenShopSceneObj;
    public GameObject OpenTaskUIObj;


    private UISprite spriteOpenTaskUIObj;
    private UISprite spriteOpenShopSceneObj;
    private GameObject menuListObj;

    private GameObject musicSetupObj;
    private GameObject bgMusicObj;
    private GameObject audioEffectObj;

    private UISlider sliderBgMusic;
    private UISlider sliderAudioEffect;

    //默认角色
    public GameObject defaultRole;

	private GameObject menuBgObj;
	private UISprite spriteBg;

    private UISprite spriteMusic;

    void Awake()
    {
        // Each anchor targets the UI root with zero offsets, using relative 0 on the left and
        // bottom and 1 on the right and top, so the widget's edges follow the root's edges and it
        // fills the screen.
        uiRootObj = GameObject.Find("UI Root");
        UIWidget widget = GetComponent<UIWidget>();
        widget.leftAnchor.target = uiRootObj.transform;
        widget.leftAnchor.relative = 0;
        widget.leftAnchor.absolute = 0;
        widget.rightAnchor.target = uiRootObj.transform;
        widget.rightAnchor.relative = 1;
        widget.rightAnchor.absolute = 0;
        widget.bottomAnchor.target = uiRootObj.transform;
        widget.bottomAnchor.relative = 0;
        widget.bottomAnchor.absolute = 0;
        widget.topAnchor.target = uiRootObj.transform;
        widget.topAnchor.relative = 1;
        widget.topAnchor.absolute = 0;
    }

    void Start()
    {
        //判断是否是中文
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional ||
            Application.systemLanguage == SystemLanguage.Chinese)
        {
            // Any of the three Chinese system languages shows the Chinese start button; every
            // other language shows the English one.
            this.gameObject.transform.FindChild("btnStart_EN").gameObject.SetActive(false);
            this.gameObject.transform.FindChild("btnStart_CH").gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.transform.FindChild("btnStart_CH").gameObject.SetActive(false);
            this.gameObject.transform.FindChild("btnStart_EN").gameObject.SetActive(true);
        }

        if (string.IsNullOrEmpty(Singleton<UserData>.Instance.NickName))
        {
            // Integer Random.Range excludes its upper bound, so the suffix is 1001 to 9998, and
            // the nickname becomes the localized base name followed by it, for example the name
            // plus 4321. This runs only while no nickname is stored.
            int number = Random.Range(1001, 9999);
            Singleton<UserData>.Instance.NickName = Singleton<LanguageManager>.Instance.getValue("蝌蚪");
            Singleton<UserData>.Instance.NickName += number;
        }

        // The menu list stays hidden until the button fade-in completes and
        // resetBtnStartDefaultColor activates it.
        menuListObj = this.transform.FindChild("menuList").gameObject;
        menuListObj.SetActive(false);

        spriteMusic = transform.Find("music").GetComponent<UISprite>();
        spriteMusic.spriteName = AudioManager.IsMusicOn ? "music_on" : "music_off";
        //两个开启后面的界面

        OpenShopSceneObj.SetActive(false);
        OpenTaskUIObj.SetActive(false);
        // These sprites must be cached here, because showMenus sets their alpha.
        spriteOpenShopSceneObj = OpenShopSceneObj.GetComponent<UISprite>();
        spriteOpenTaskUIObj = OpenTaskUIObj.GetComponent<UISprite>();

		nguiCameraObj = transform.parent.gameObject;

		// spriteBg must be assigned before the background tween below starts calling fadeBg.
		menuBgObj = transform.FindChild ("Bg").gameObject;
		spriteBg = menuBgObj.GetComponent<UISprite> ();

		//菜单背景渐显
		Hashtable hashtable = new Hashtable ();
		// Tweens a float from 0.3 to 0.8 over half a second and passes each value to fadeBg as the
		// background alpha.
		hashtable.Add ("from", 0.3f);
		hashtable.Add ("to", 0.8f);
		hashtable.Add ("time", 0.5f);
		hashtable.Add ("easetype", iTween.EaseType.easeInOutQuad);
		hashtable.Add ("onupdate", "fadeBg");
		iTween.ValueTo (this.gameObject, hashtable);

        showMenus();
    }

    /// <summary>
    /// 点击音乐设置按钮
    /// </summary>
    public void OnClickMusicSet()
    {
        // The flag is flipped first, and then the sprite and the playback follow its new value.
        AudioManager.IsMusicOn = !AudioManager.IsMusicOn;
        if (AudioManager.IsMusicOn)
        {
            spriteMusic.spriteName = "music_on";
            AudioManager.OpenMusic();
        }
        else
        {
            AudioManager.CloseMusic();
            spriteMusic.spriteName = "music_off";
        }
    }

    void showGradeStatistics()
    {
    }

    void showMenus()
    {
        OpenShopSceneObj.SetActive(true);
        OpenTaskUIObj.SetActive(true);

        // The buttons are activated at zero alpha, so they start invisible for the fade.
        spriteOpenShopSceneObj.alpha = 0;
        spriteOpenTaskUIObj.alpha = 0;

        //显示Menu
        Hashtable hashtable = new Hashtable();
        // This 0-to-1 value tween lasts 0.2 s and sends its per-frame values to fadeSprite. When
        // it finishes, resetBtnStartDefaultColor is invoked on this object.
        hashtable.Add("from", 0f);
        hashtable.Add("to", 1);
        hashtable.Add("time", 0.2f);
        hashtable.Add("easetype", iTween.EaseType.easeInExpo);
        hashtable.Add("oncomplete", "resetBtnStartDefaultColor");
        hashtable.Add("oncompletetarget", this.gameObject);
        hashtable.Add("onupdate", "fadeSprite");
        iTween.ValueTo(this.gameObject, hashtable);

        //弹跳
        Hashtable hashtable2 = new Hashtable();
        // ScaleFrom makes the shop button start at 1.5 times its size and shrink back to its
        // current scale over the same 0.2 s.
        hashtable2.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        hashtable2.Add("time", 0.2f);
        hashtable2.Add("easetype", iTween.EaseType.easeInExpo);
        iTween.ScaleFrom(OpenShopSceneObj ,hashtable2);
    }

    void onCompleteScaleFuyou()
    {
        //弹跳复位逻辑       
        TweenPosition tweenPositon = OpenShopSceneObj.GetComponent<TweenPosition>();
        // Configures and enables the shop button's TweenPosition to slide it from its current
        // local position to 68 units left, keeping y and z.
        tweenPositon.from = OpenShopSceneObj.transform.localPosition;
        tweenPositon.to = new Vector3(OpenShopSceneObj.transform.localPosition.x - 68, OpenShopSceneObj.transform.localPosition.y, OpenShopSceneObj.transform.localPosition.z);
        tweenPositon.enabled = true;
    }

	void fadeBg(float value)
	{
		spriteBg.alpha = value;
	}

    #region 右上按钮

    /// <summary>
    /// 点击给好评
    /// </summary>
    public void OnClickThumbUp()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        // Opens the game's page in the browser and logs an analytics event named FacebookThumbUp.
        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("FacebookThumbUp", "FacebookThumbUp");
        TalkingDataSDK.OnEvent("FacebookThumbUp", dictionary);

    }

    /// <summary>
    /// 点击关于界面
    /// </summary>
    public void OnClickAbout()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        //加载并实例化关于界面
        GameObject aboutUI = Singleton<AssetManager>.Instance.LoadUI("UIAbout");
        // The panel shares this menu's parent and is placed at its origin with unit scale.
        aboutUI.transform.parent = this.transform.parent;
        aboutUI.transform.localPosition = new Vector3(0, 0, 0);
        aboutUI.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 点击帮助界面
    /// </summary>
    public void Help_View()
    {
        GameObject helpUI;
        // Loads the Chinese help prefab for any Chinese system language and the English one
        // otherwise.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional ||
            Application.systemLanguage == SystemLanguage.Chinese)
        {
            helpUI = Singleton<AssetManager>.Instance.LoadUI("Help_");
        }
        else
        {
            helpUI = Singleton<AssetManager>.Instance.LoadUI("Help_En");
        }
        helpUI.transform.parent = this.transform.parent;
        helpUI.transform.localPosition = new Vector3(0, 0, 0);
        helpUI.transform.localScale = Vector3.one;
    }

    #endregion

    void resetBtnStartDefaultColor()
    {
        // Runs as the tween's oncomplete callback once the buttons have faded in. It sets both
        // buttons' default tint to opaque white before the menu list appears.
        OpenShopSceneObj.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
        OpenTaskUIObj.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
        menuListObj.SetActive(true);
        //添加国际化逻辑

        UISprite rankSprite = menuListObj.transform.FindChild("Scroll View/wrapContent/rank/btn").GetComponent<UISprite>();
        string spriteNamekey = rankSprite.transform.GetComponent<SpriteLanguageControll>().SpriteNameKey;
        rankSprite.spriteName = Singleton<LanguageManager>.Instance.getValue(spriteNamekey);
        UIButton rankButton = rankSprite.transform.GetComponent<UIButton>();
        rankButton.normalSprite = rankSprite.spriteName;
        rankButton.pressedSprite = rankSprite.spriteName;

        UISprite helpSprite = menuListObj.transform.FindChild("Scroll View/wrapContent/Help/btn").GetComponent<UISprite>();
        spriteNamekey = helpSprite.transform.GetComponent<SpriteLanguageControll>().SpriteNameKey;
        helpSprite.spriteName = Singleton<LanguageManager>.Instance.getValue(spriteNamekey);
        UIButton helpButton = helpSprite.transform.GetComponent<UIButton>();
        helpButton.normalSprite = helpSprite.spriteName;
        helpButton.pressedSprite = helpSprite.spriteName;

        UISprite challengeSprite = menuListObj.transform.FindChild("Scroll View/wrapContent/Challenge/btn").GetComponent<UISprite>();
        spriteNamekey = challengeSprite.transform.GetComponent<SpriteLanguageControll>().SpriteNameKey;
        challengeSprite.spriteName = Singleton<LanguageManager>.Instance.getValue(spriteNamekey);
        UIButton challengeButton = challengeSprite.transform.GetComponent<UIButton>();
        challengeButton.normalSprite = challengeSprite.spriteName;
        challengeButton.pressedSprite = challengeSprite.spriteName;

    }

    void fadeSprite(float value)
    {
    }

    /// <summary>
    /// 开始按钮点击事件
    /// </summary>
    public void OnClickStart()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName, AudioEffectType.Normal);
        
        GlobalManager.CurrenGameType = GameType.NormalType;
        // Range(0,100) yields 0 to 99, so the test passes for 31 of 100 values. That gives about a
        // 31% chance to request an interstitial ad and set the ad flag before MainScene loads.
        int result = UnityEngine.Random.Range(0,100);
        if (0<= result && result <= 30 ) {
            ShowADS.istance.RequestInterstitial();
            GlobalManager.IsTrueForADS = true;
        }
        Application.LoadLevel("MainScene");
    }
    /// <summary>
    /// 挑战开始按钮点击事件
    /// </summary>
    public void OnClickChallengeStart()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName, AudioEffectType.Normal);

        //加载并实例化挑战排行界面
        GameObject challengeRankUI = Singleton<AssetManager>.Instance.LoadUI("UIChallengeRank");
        // nguiCameraObj is this menu's parent, so the panel sits beside the other overlay panels.
        challengeRankUI.transform.parent = nguiCameraObj.transform;
        challengeRankUI.transform.localPosition = new Vector3(0, 0, 0);
        challengeRankUI.transform.localScale = Vector3.one;
        //判断是否是中文
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional ||
            Application.systemLanguage == SystemLanguage.Chinese)
        {
            // Shows the Chinese or English child of the panel to match the system language.
            challengeRankUI.transform.FindChild("EN_").gameObject.SetActive(false);
            challengeRankUI.transform.FindChild("CH_").gameObject.SetActive(true);
        }
        else
        {
            challengeRankUI.transform.FindChild("CH_").gameObject.SetActive(false);
            challengeRankUI.transform.FindChild("EN_").gameObject.SetActive(true);
        }
    }

    public void OnClickMusicSetup()
    {
        //切换背景到音效界面
        musicSetupObj.SetActive(false);
        bgMusicObj.SetActive(true);
        audioEffectObj.SetActive(true);
    }

    public void OnChangeBgMusicVolume()
    {
        // Applies the slider's current value as the background music volume.
        AudioManager.SetBgMusicVolume(sliderBgMusic.value);
    }

    public void OnChangAudioEffectVolume()
    {
        // Applies the slider's current value as the sound effect volume.
        AudioManager.SetAudioEffectVolume(sliderAudioEffect.value);
    }

    /// <summary>
    /// 成就按钮点击事件
    /// </summary>
    public void OnClickAchievement()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        Singleton<AchievementsManager>.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// 排行按钮点击事件
    /// 打开排行UI
    /// </summary>
    public void OnClickRank()
    {
        //加一条记录   记录当前是从哪个界面返回
        GlobalManager.GloNowBackClick = BackClickState.Rank;

        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        GameObject rankUI = Singleton<AssetManager>.Instance.LoadUI("UIRank");
        // Unlike the shop, task and about panels, the rank panel becomes a child of this menu
        // object itself.
        rankUI.transform.parent = this.transform;
        rankUI.transform.localPosition = new Vector3(0, 0, 0);
        rankUI.transform.localScale = Vector3.one;
    }

    public void OnReturnFromRank()
    {
    }

    public void OnReturnFromShopScene()
    {
    }

    /// <summary>
    /// 关闭音乐按钮被点击
    /// </summary>
    public void OnClickMusicOn()
    {
        // Delegates to the UI manager's static instance.
        UIManager.instance.OnClickMusicOn();
    }

    /// <summary>
    /// 打开音乐
    /// </summary>
    public void OnClickMusicOff()
    {
        UIManager.instance.OnClickMusicOff();
    }

    /// <summary>
    /// 点击分享按钮
    /// </summary>
    public void OnClickShare()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        // Looks up the object named Main and calls Share on its FaceBookSDK component.
        GameObject.Find("Main").GetComponent<FaceBookSDK>().Share();
    }

    public void OnBuySucceed()
    {
        // Uses GloSelectedRoleId, so that global must hold the bought role's id. The role is
        // unlocked and made current before RoleShowTrigger.OnBuySuccess runs.
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName, AudioEffectType.Normal);
        //设置数据模型
        Singleton<UserData>.Instance.AddUnlockedRoleIds(GlobalManager.GloSelectedRoleId);
        //设置当前正在使用的蝌蚪
        Singleton<UserData>.Instance.CurrentRoleId = GlobalManager.GloSelectedRoleId;
        // FindObjectOfType returns the first active RoleShowTrigger it finds in the scene.
        roleShowTrigger = FindObjectOfType<RoleShowTrigger>();
        roleShowTrigger.OnBuySuccess();
    }

    /// <summary>
    /// 点击选中角色按钮事件
    /// </summary>
    public void OnClickRoleShow()
    {
        // SendMessage calls any method named OnClick on defaultRole's components.
        defaultRole.SendMessage("OnClick");
    }

    /// <summary>
    /// 打开商店界面
    /// </summary>
    public void OpenShopScene()
    {
        // Records the shop as the panel to return from, then plays the click sound and attaches
        // the loaded shop panel under this menu's parent.
        GlobalManager.GloNowBackClick = BackClickState.Shop;
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);

        GameObject shopUI = Singleton<AssetManager>.Instance.LoadUI("UIShop");
        shopUI.transform.parent = this.transform.parent;
        shopUI.transform.localPosition = new Vector3(0, 0, 0);
        shopUI.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 打开任务界面
    /// </summary>
    public void OpenTaskUI()
    {
        GlobalManager.GloNowBackClick = BackClickState.Task;
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        // Task data is refreshed before the panel loads. checkIsClearData runs first, then
        // checkTaskList with 4 and the day's game time cast to int, which drops any fractional
        // part.
        Singleton<TaskManager>.Instance.checkIsClearData();
        Singleton<TaskManager>.Instance.checkTaskList(4, (int)Singleton<UserData>.Instance.DayGameTime);
        
        GameObject taskUI = Singleton<AssetManager>.Instance.LoadUI("UITask");
        taskUI.transform.parent = this.transform.parent;
        taskUI.transform.localPosition = new Vector3(0, 0, 0);
        taskUI.transform.localScale = Vector3.one;
    }
}
