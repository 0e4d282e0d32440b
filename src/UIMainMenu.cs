/*
 * Runs the main menu screen. Awake stretches this widget over the UI root. Start hides the in-run
 * distance label, shows the best distance, hides the buttons, fades the background in and then
 * calls showMenus, which brings the buttons in with scale and alpha tweens. When the alpha tween
 * finishes, resetBtnStartDefaultColor shows the menu list and applies localized sprites to its
 * entries. The remaining public methods are button handlers: they play a click sound and then
 * either forward to UIManager or another singleton, or load a UI prefab through AssetManager and
 * parent it next to or under this menu. iTween finds fadeBg, fadeSprite and
 * resetBtnStartDefaultColor by their string names, so renaming them stops those callbacks from
 * being invoked.
 */
using System.Collections;
using Facebook.Unity;
using Facebook.Unity.Canvas;
using Facebook.Unity.Example;
using UnityEngine;

public class UIMainMenu : MonoBehaviour {
    GameObject uiRootObj;
    GameObject bestScoreObj;

    UILabel labelBestDistance;
    UILabel labelBestScoreTitle;
    RoleShowTrigger roleShowTrigger;
    UISprite spritRoleList;


    /// <summary>
    /// These button objects are assigned from the scene. Start deactivates them and caches their
    /// sprites, and showMenus reactivates them for the entry animation.
    /// </summary>
    public GameObject OpenShopSceneObj;
    public GameObject OpenTaskUIObj;
    public GameObject TopObj;
    public GameObject AboutObj;
    public GameObject MusicObj;
    public GameObject ThumbsObj;
    public GameObject AchievementObj;
    public GameObject ShareObj;
    UISprite spriteOpenTaskUIObj;
    UISprite spriteOpenShopSceneObj;
    UISprite spriteAboutObj;
    UISprite spriteMusicObj;
    UISprite spriteThumbsObj;
    UISprite spriteAchievementObj;
    UISprite spriteShareObj;
    UITexture spriteTopObj;
    GameObject menuListObj;
    GameObject musicSetupObj;
    GameObject bgMusicObj;
    GameObject audioEffectObj;
    UISlider sliderBgMusic;
    UISlider sliderAudioEffect;
    /// <summary>
    /// OnClickRoleShow forwards clicks to this object by sending it an OnClick message.
    /// </summary>
    public GameObject defaultRole;
    /// <summary>
    /// Start sets this to the parent of this menu. OnClickChallengeStart parents the challenge
    /// panel to it.
    /// </summary>
    GameObject nguiCameraObj;
    GameObject menuBgObj;
    UISprite spriteBg;
    UISprite spriteMusic;

    void Awake() {
        // The root must be active and named exactly "UI Root", or the anchor setup below fails on
        // a null reference.
        uiRootObj = GameObject.Find("UI Root");

        // Each edge anchor has absolute 0. Left and bottom use relative 0 and right and top use
        // relative 1, which pins every edge to the matching edge of the root. The menu therefore
        // fills the screen at any resolution.
        UIWidget widgetRoot = GetComponent<UIWidget>();
        widgetRoot.leftAnchor.target = uiRootObj.transform;
        widgetRoot.leftAnchor.relative = 0;
        widgetRoot.leftAnchor.absolute = 0;

        widgetRoot.rightAnchor.target = uiRootObj.transform;
        widgetRoot.rightAnchor.relative = 1;
        widgetRoot.rightAnchor.absolute = 0;

        widgetRoot.bottomAnchor.target = uiRootObj.transform;
        widgetRoot.bottomAnchor.relative = 0;
        widgetRoot.bottomAnchor.absolute = 0;

        widgetRoot.topAnchor.target = uiRootObj.transform;
        widgetRoot.topAnchor.relative = 1;
        widgetRoot.topAnchor.absolute = 0;
    }

    // Use this for initialization
    void Start () {
        // The distance label is looked up by name among active objects. The best-distance label
        // is reached through the UI camera's transform, which also finds it while it is hidden
        // for the new-record stamp.
        GameObject.Find("labelDistance").gameObject.SetActive(false);
        GameObject.Find("UI Root/Camera").transform.Find("labelBestDistance").gameObject.SetActive(true);
        GameObject.Find("UI Root/Camera").transform.Find("labelBestDistance").GetComponent<UILabel>().text = Singleton<UserData>.Instance.BestDistance.ToString();  

        // The menu list stays hidden until the button fade-in completes, and
        // resetBtnStartDefaultColor then activates it.
        menuListObj = transform.FindChild("menuList").gameObject;
        menuListObj.SetActive(false);

        spriteMusic = transform.Find("music").GetComponent<UISprite>();

        // The speaker icon reflects the stored music setting before the player touches anything.
        spriteMusic.spriteName = AudioManager.IsMusicOn ? "music_on" : "music_off";

        // The buttons are hidden first and shown again by showMenus, so they only appear once
        // their tweens begin. GetComponent below still works on these inactive objects.
        OpenShopSceneObj.SetActive(false);
        TopObj.SetActive(false);
        OpenTaskUIObj.SetActive(false);
        MusicObj.SetActive(false);
        AboutObj.SetActive(false);
        ThumbsObj.SetActive(false);
        AchievementObj.SetActive(false);
        ShareObj.SetActive(false);

        // The top element is a UITexture rather than a UISprite, so it is cached separately;
        // fadeSprite fades it through this reference.
        spriteTopObj = TopObj.GetComponent<UITexture>();

        spriteOpenShopSceneObj = OpenShopSceneObj.GetComponent<UISprite>();
        spriteOpenTaskUIObj = OpenTaskUIObj.GetComponent<UISprite>();
        spriteMusicObj = MusicObj.GetComponent<UISprite>();
        spriteAboutObj = AboutObj.GetComponent<UISprite>();
        spriteThumbsObj = ThumbsObj.GetComponent<UISprite>();
        spriteAchievementObj = AchievementObj.GetComponent<UISprite>();
        spriteShareObj = ShareObj.GetComponent<UISprite>();

        // This assumes the menu sits directly under the UI camera object.
        nguiCameraObj = transform.parent.gameObject;

        menuBgObj = transform.FindChild("Bg").gameObject;
        spriteBg = menuBgObj.GetComponent<UISprite>();

        // The background alpha goes linearly from 0.3 to 0.8 over 0.5 seconds, and iTween calls
        // fadeBg each frame with the interpolated value. At 0.25 seconds, for example, the value
        // is 0.55.
        Hashtable ht = new Hashtable();
        ht.Add("from", 0.3f);
        ht.Add("to", 0.8f);
        ht.Add("time", 0.5f);
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("onupdate", "fadeBg");
        iTween.ValueTo(gameObject, ht);

        //首页界面显示
        showMenus();
    }

    /// <summary>
    /// The flag is flipped first, and the new value then decides both the icon and whether the
    /// music is opened or closed.
    /// </summary>
    public void OnClickMusicSet() {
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



    void showGradeStatistics() {
        
    }

    /// <summary>
    /// The objects are reactivated and most of their alphas set to 0 in the same frame, so they
    /// don't flash at full opacity before the fade starts.
    /// </summary>
    void showMenus() {
        OpenShopSceneObj.SetActive(true);
        TopObj.SetActive(true);
        OpenTaskUIObj.SetActive(true);
        MusicObj.SetActive(true);
        AboutObj.SetActive(true);
        ThumbsObj.SetActive(true);
        AchievementObj.SetActive(true);
        ShareObj.SetActive(true);

        spriteOpenShopSceneObj.alpha = 0;
        spriteTopObj.alpha = 0;
        spriteMusicObj.alpha = 0;
        spriteAboutObj.alpha = 0;
        spriteThumbsObj.alpha = 0;
        spriteAchievementObj.alpha = 0;
        spriteShareObj.alpha = 0;

        // This table is reused for the About, Music, Thumbs, Achievement and Share buttons. Each
        // one starts at 1.5 times its scale and shrinks back to its own scale over 0.2 seconds
        // with easeOutExpo.
        Hashtable ht = new Hashtable();
        ht.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        ht.Add("time", 0.2f);
        ht.Add("easetype", iTween.EaseType.easeOutExpo);
        iTween.ScaleFrom(AboutObj, ht);

        // This drives a value from 0 to 1 on this object over the same 0.2 seconds as the scale
        // tweens, passing each value to fadeSprite. resetBtnStartDefaultColor runs when it
        // completes.
        Hashtable ht2 = new Hashtable();
        ht2.Add("from", 0f);
        ht2.Add("to", 1);
        ht2.Add("time", 0.2f);
        ht2.Add("easetype", iTween.EaseType.easeOutExpo);
        ht2.Add("oncomplete", "resetBtnStartDefaultColor");
        ht2.Add("oncompletetarget", gameObject);
        ht2.Add("onupdate", "fadeSprite");
        iTween.ValueTo(gameObject, ht2);

        Hashtable ht3 = new Hashtable();
        ht3.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        ht3.Add("time", 0.2f);
        ht3.Add("easetype", iTween.EaseType.easeOutExpo);
        iTween.ScaleFrom(TopObj, ht3);

        Hashtable ht4 = new Hashtable();
        ht4.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        ht4.Add("time", 0.2f);
        ht4.Add("easetype", iTween.EaseType.easeOutExpo);
        iTween.ScaleFrom(OpenShopSceneObj, ht4);

        iTween.ScaleFrom(MusicObj, ht);

        iTween.ScaleFrom(ThumbsObj, ht);

        iTween.ScaleFrom(AchievementObj, ht);

        iTween.ScaleFrom(ShareObj, ht);

        // Any of the three Chinese system languages shows the Chinese start button; every other
        // language gets the English one.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese)
        {
            gameObject.transform.FindChild("btnStart_EN").gameObject.SetActive(false);
            gameObject.transform.FindChild("btnStart_CH").gameObject.SetActive(true);
        }
        else 
        {
            gameObject.transform.FindChild("btnStart_CH").gameObject.SetActive(false);
            gameObject.transform.FindChild("btnStart_EN").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// This slides the shop button 68 units left of its current local position by setting up and
    /// enabling its TweenPosition component. For example, x = 120 tweens to x = 52. The object must
    /// carry a TweenPosition component.
    /// </summary>
    void onCompleteScaleFuyou() {
        TweenPosition tweenPos = OpenShopSceneObj.GetComponent<TweenPosition>();
        tweenPos.from = OpenShopSceneObj.transform.localPosition;
        tweenPos.to = new Vector3(OpenShopSceneObj.transform.localPosition.x - 68, OpenShopSceneObj.transform.localPosition.y, OpenShopSceneObj.transform.localPosition.z);
        tweenPos.enabled = true;
    }

    /// <summary>
    /// This is the per-frame iTween callback for the background fade started in Start.
    /// </summary>
    void fadeBg(float value) {
        spriteBg.alpha = value;
    }

    public void OnClickThumbUp() {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName,AudioEffectType.Normal);
        UIManager.instance.OnClickThumbUp();
    }

    public void OnClickAbout()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName,AudioEffectType.Normal);
        // Assigning transform.parent keeps the world transform, so local position and scale are
        // reset afterwards. The panel then lands centred at unit scale as a sibling of this menu.
        GameObject uiObj = Singleton<AssetManager>.Instance.LoadUI("UIAbout");
        uiObj.transform.parent = transform.parent;
        uiObj.transform.localPosition = new Vector3(0, 0, 0);
        uiObj.transform.localScale = Vector3.one;
    }

    public void Help_View() { 
        GameObject uiObj =null;
        // The help prefab is chosen by system language using the same Chinese test as showMenus.
        // Unlike the other handlers, this one plays no click sound.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese)
        {
            uiObj = Singleton<AssetManager>.Instance.LoadUI("Help_");
        }
        else
        {
            uiObj = Singleton<AssetManager>.Instance.LoadUI("Help_En");
        }
        uiObj.transform.parent = transform.parent;
        uiObj.transform.localPosition = new Vector3(0, 0, 0);
        uiObj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The buttons were faded from alpha 0, and an NGUI button returns to its recorded default
    /// colour after hover or press. Setting opaque white here keeps the buttons from reverting to
    /// the transparent colour they had when first read.
    /// </summary>
    void resetBtnStartDefaultColor() {
        spriteMusicObj.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
        spriteAboutObj.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
        spriteThumbsObj.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
        spriteAchievementObj.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
        spriteShareObj.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
        OpenShopSceneObj.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
		
		menuListObj.SetActive(true);
		
		string spriteString;
		// Each list entry follows the same steps. Its SpriteLanguageControll key is looked up in
		// LanguageManager to get the sprite name. The normal and pressed sprites are set to that
		// same name, so pressing doesn't swap back to the unlocalized art.
		UISprite spriteRank = menuListObj.transform.FindChild("Scroll View/wrapContent/rank/btn").GetComponent<UISprite>();
        spriteString = spriteRank.transform.GetComponent<SpriteLanguageControll>().SpriteNameKey;
        spriteRank.spriteName = Singleton<LanguageManager>.Instance.getValue(spriteString);
        UIButton uibuttonRank = spriteRank.transform.GetComponent<UIButton>();
        uibuttonRank.normalSprite = spriteRank.spriteName;
        uibuttonRank.pressedSprite = spriteRank.spriteName;
		
		UISprite spriteHelp = menuListObj.transform.FindChild("Scroll View/wrapContent/Help/btn").GetComponent<UISprite>();
        spriteString = spriteHelp.transform.GetComponent<SpriteLanguageControll>().SpriteNameKey;
        spriteHelp.spriteName = Singleton<LanguageManager>.Instance.getValue(spriteString);
        UIButton uibuttonHelp = spriteHelp.transform.GetComponent<UIButton>();
        uibuttonHelp.normalSprite = spriteHelp.spriteName;
        uibuttonHelp.pressedSprite = spriteHelp.spriteName;
		
		UISprite spriteChallenge = menuListObj.transform.FindChild("Scroll View/wrapContent/Challenge/btn").GetComponent<UISprite>();
        spriteString = spriteChallenge.transform.GetComponent<SpriteLanguageControll>().SpriteNameKey;
        spriteChallenge.spriteName = Singleton<LanguageManager>.Instance.getValue(spriteString);
        UIButton uibuttonChallenge = spriteChallenge.transform.GetComponent<UIButton>();
        uibuttonChallenge.normalSprite = spriteChallenge.spriteName;
        uibuttonChallenge.pressedSprite = spriteChallenge.spriteName;
    }


    /// <summary>
    /// This is the per-frame callback of the alpha tween in showMenus. It writes the same value to
    /// the top texture and the five listed button sprites.
    /// </summary>
    void fadeSprite(float value) {
        spriteTopObj.alpha = value;
        spriteMusicObj.alpha = value;
        spriteAboutObj.alpha = value;
        spriteThumbsObj.alpha = value;
        spriteAchievementObj.alpha = value;
        spriteShareObj.alpha = value;
    }

    public void OnClickStart() {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName,AudioEffectType.Normal);
        UIManager.instance.OnClickStartGame();
    }

    /// <summary>
    /// The setup button is replaced by the background-music and effect-volume controls.
    /// </summary>
    public void OnClickMusicSetup() {
        musicSetupObj.SetActive(false);
        bgMusicObj.SetActive(true);
        audioEffectObj.SetActive(true);
    }

    public void OnChangeBgMusicVolume() {        
        // NGUI slider values run from 0 to 1, and the value is passed on unchanged as the volume.
        AudioManager.SetBgMusicVolume(sliderBgMusic.value);
    }

    public void OnChangAudioEffectVolume() {
        AudioManager.SetAudioEffectVolume(sliderAudioEffect.value);
    }

    public void OnClickAchievement() {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName,AudioEffectType.Normal);
        Singleton<AchievementsManager>.Instance.ShowAchievementsUI();
    }

    public void OnClickRank() {
        // The back state is recorded before the panel loads. Unlike the shop, task and about
        // panels, the rank panel is parented under this menu itself.
        GlobalManager.GloNowBackClick = BackClickState.Rank;
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName,AudioEffectType.Normal);
        GameObject uiObj = Singleton<AssetManager>.Instance.LoadUI("UIRank");
        uiObj.transform.parent = transform;
        uiObj.transform.localPosition = new Vector3(0, 0, 0);
        uiObj.transform.localScale = Vector3.one;
    }
    public void OnReturnFromRank()
    {
    }

    public void OnReturnFromShopScene()
    {
    }

    public void OnClickMusicOn() {
        UIManager.instance.OnClickMusicOn();
    }

    public void OnClickMusicOff() {
        UIManager.instance.OnClickMusicOff();
    }

    public void OnClickShare() {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName,AudioEffectType.Normal);
        // The SDK is looked up on every click, so an object named "Main" carrying a FaceBookSDK
        // component must exist in the scene.
        FaceBookSDK sdk = GameObject.Find("Main").GetComponent<FaceBookSDK>();

        sdk.Share();
    }

    public void OnBuySucceed() {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName,AudioEffectType.Normal);
        // The role is unlocked before it becomes the current role, and RoleShowTrigger is told
        // afterwards so it sees the updated user data. FindObjectOfType returns the first active
        // instance found.
        Singleton<UserData>.Instance.AddUnlockedRoleIds(GlobalManager.GloSelectedRoleId);
        Singleton<UserData>.Instance.CurrentRoleId = GlobalManager.GloSelectedRoleId;
        roleShowTrigger = FindObjectOfType<RoleShowTrigger>();
        roleShowTrigger.OnBuySuccess();
    }

    public void OnClickRoleShow() {
        // SendMessage requires a receiver by default, so Unity logs an error if nothing on
        // defaultRole handles OnClick.
        defaultRole.SendMessage("OnClick");
    }

    public void OpenShopScene()
    {
        GlobalManager.GloNowBackClick = BackClickState.Shop;
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName,AudioEffectType.Normal);
        GameObject uiObj = Singleton<AssetManager>.Instance.LoadUI("UIShop");
        uiObj.transform.parent = transform.parent;
        uiObj.transform.localPosition = new Vector3(0, 0, 0);
        uiObj.transform.localScale = Vector3.one;
    }

    public void OnClickChallengeStart() {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName,AudioEffectType.Normal);
        GameObject uiObj = Singleton<AssetManager>.Instance.LoadUI("UIChallengeRank");
        // This panel goes under the UI camera rather than next to this menu. Its CH_ and EN_
        // children are then toggled with the same language test used elsewhere.
        uiObj.transform.parent = nguiCameraObj.transform;
        uiObj.transform.localPosition = new Vector3(0, 0, 0);
        uiObj.transform.localScale = Vector3.one;

        if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese)
        {
            uiObj.transform.FindChild("EN_").gameObject.SetActive(false);
            uiObj.transform.FindChild("CH_").gameObject.SetActive(true);
        }
        else 
        {
            uiObj.transform.FindChild("CH_").gameObject.SetActive(false);
            uiObj.transform.FindChild("EN_").gameObject.SetActive(true);
        }
    }

    public void OpenTaskUI()
    {
        GlobalManager.GloNowBackClick = BackClickState.Task;
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName,AudioEffectType.Normal);
        // The task state is checked and refreshed before the panel loads, so the panel reads
        // current tasks. The day's game time is cast to int, which drops any fraction.
        Singleton<TaskManager>.Instance.checkIsClearData();
        Singleton<TaskManager>.Instance.checkTaskList(4, (int)Singleton<UserData>.Instance.DayGameTime);
        GameObject uiObj = Singleton<AssetManager>.Instance.LoadUI("UITask");
        uiObj.transform.parent = transform.parent;
        uiObj.transform.localPosition = new Vector3(0, 0, 0);
        uiObj.transform.localScale = Vector3.one;
    }
}
