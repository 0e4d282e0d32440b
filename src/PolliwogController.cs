/*
 * Drives the player role each physics step: holding Fire1 turns it toward leftMaxAngles, releasing
 * turns it back toward rightMaxAngles, and its velocity follows headDir at a speed that ramps up
 * over time. GlobalManager.GloCurrentGameState is shared with UIManager; it selects the branch in
 * FixedUpdate and is changed here by guide triggers, obstacle hits and revival. An obstacle hit
 * records distances and tasks, freezes the body and hands control to UIManager for game over or
 * revival. OnRevive then returns the role to the death height with a timed safe mode that fades
 * and blinks its sprite. RoleDie starts a grow-and-fade chain of iTween callbacks that ends by
 * zooming the camera out and pulling spawned objects toward the role.
 */
using UnityEngine;
using System.Collections;
using System;
using Facebook.Unity;

public class PolliwogController : MonoBehaviour
{

    /// <summary>
    /// Rotation limits are local z Euler angles: turning left raises z from 315 through 360/0 up to
    /// 60, so the allowed arc crosses zero, and the hold-to-turn checks treat z below 60 or at
    /// least 310 as inside it.
    /// </summary>
    public float leftMaxAngles = 60f;
    public float rightMaxAngles = 315f;
    /// <summary>
    /// This is the current speed, not a fixed setting: each unpaused step adds forwardAddSpeed
    /// while below NormalSpeed, and in Playing also adds higherAddSpeed while at most higherSpeed.
    /// With the defaults it climbs 0.0081 per step from 0.1 to 3.5 (about 420 steps), then 0.008
    /// per step until just past 6 (about 313 steps).
    /// </summary>
    public float forwardMovementSpeed = 0.1f;
    public float forwardAddSpeed = 0.0001f;
    public float NormalSpeed = 3.5f;
    public float MinSpeed = 0.3f;
    public float RotateSpeed = 200f;
    public float rotateBackSpeed = 180f;
    private float higherSpeed = 6f;
    private float higherAddSpeed = 0.008f;
    private float rotateBackInterSpeed;

    public Transform headDir;

    Vector2 polliwogVelocity = new Vector2(0, 0);
    private Vector3 lastMousePos = Vector3.zero;

    Rigidbody2D rigidbody2D;
    ParallaxScroll parallax;

    GameObject getEphemeraEffect;

    GUIStyle style;
    private string msg1;

    Camera mainCamera;
    GameObject clickEffect;
    private float mainCameraOrthographicSize;

    UILabel labelEphemeraCount;

    /// <summary>
    /// These are the pivots for RotateAround: turning left swings the body around leftPoint, and
    /// turning back swings it around rightPoint.
    /// </summary>
    private Transform leftPoint;
    private Transform rightPoint;
    private GameObject addScore;
    private GameObject nguiCameraObj;
    private int task_day_once_swimM;

    private bool isRotating;
    private bool isPause;
    /// <summary>
    /// Holds the right-guide panel while it is shown. OnTriggerEnter2D starts a guide only while
    /// this is null, and an obstacle hit or the first held press in RightGuide destroys it.
    /// </summary>
    private GameObject guideObj;
    private SpriteRenderer roleRenderer;
    void Start()
    {
        nguiCameraObj = GameObject.Find("UI Root/Camera");


        // The role starts at the right limit, the resting angle that releasing Fire1 returns to.
        transform.localRotation = Quaternion.Euler(0, 0, rightMaxAngles);

        // These per-game counters are reset here; the revive price in judgeRevive relies on
        // GloReviveCount starting from 0.
        GlobalManager.GloReviveCount = 0;
        GlobalManager.OneGameGetEphemeraCount = 0;



        labelEphemeraCount = GameObject.Find("UI Root/Camera/ephemeraCount").GetComponent<UILabel>();

        parallax = GameObject.Find("ParallaxCamera").GetComponent<ParallaxScroll>();
        leftPoint = transform.FindChild("leftPoint");
        rightPoint = transform.FindChild("rightPoint");
        mainCamera = Camera.main;
        GlobalManager.GloCurrentGameState = GameState.Playing;
        // On the very first game the UI is paused and the help panel is shown. IsFirstPlayGame
        // clears the flag, so later games skip this.
        if (Singleton<UserData>.Instance.IsFirstStartGame)
        {
            UIManager.instance.OnPause();
            IsFirstPlayGame();
        }

        style = new GUIStyle();
        style.fontSize = 40;
        style.normal.textColor = Color.red;
        // FixedUpdate and the trigger handler both depend on this assignment.
        rigidbody2D = GetComponent<Rigidbody2D>();
    }
    void IsFirstPlayGame()
    {
        GameObject mHelp = null;
        // Chinese system languages get the Help_ panel; all other languages get Help_En.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified||Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            mHelp = Singleton<AssetManager>.Instance.LoadUI("Help_");
            
        }
        else {
            mHelp = Singleton<AssetManager>.Instance.LoadUI("Help_En");
            
        }
        // The panel is placed under the first child of UI Root, at that node's centre and at unit
        // scale. Its Exit child is hidden on this first-run copy.
        mHelp.transform.parent = GameObject.Find("UI Root").transform.GetChild(0).transform;
        mHelp.transform.localPosition = new Vector3(0f, 0, 0f);
        mHelp.transform.localScale = Vector3.one;
        mHelp.transform.FindChild("Exit").gameObject.SetActive(false);
        Singleton<UserData>.Instance.IsFirstStartGame = false;
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The click is converted through NGUI's current UI camera, and z is dropped to 0 so
            // the ripple effect lies on the 2D plane.
            Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
            pos.z = 0;
            clickEffect = Singleton<AssetManager>.Instance.LoadEffect("OnClickWaterWave");
            clickEffect.transform.position = pos;
        }
    }
    void FixedUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos.z = 0;
            clickEffect = Singleton<AssetManager>.Instance.LoadEffect("OnClickWaterWave");
            clickEffect.transform.position = pos;
        }

        // Pause freezes the body and returns before the speed ramp, the parallax offset and the
        // distance update, so none of them advance while paused.
        if (GlobalManager.GloCurrentGameState == GameState.Pause)
        {
            rigidbody2D.isKinematic = true;
            return;
        }

        // The parallax layers follow the role's height each step.
        parallax.offset = transform.position.y;
        if (forwardMovementSpeed < NormalSpeed)
        {
            forwardMovementSpeed += forwardAddSpeed;
            
        }

        if (GlobalManager.GloCurrentGameState == GameState.Resume)
        {
            
            // From Resume, a click restarts play from speed 0, so the speed ramp begins again.
            if (Input.GetMouseButtonDown(0))
            {
                rigidbody2D.isKinematic = false;
                forwardMovementSpeed = 0;
                GlobalManager.GloCurrentGameState = GameState.Playing;
                
            }
        }

        // In RightGuide the body stays frozen until Fire1 is held. The first held step removes the
        // panel, returns to Playing and makes one turn step. At the default fixed step of 0.02 s
        // that step is 150 × 0.02 = 3 degrees: z 59 becomes 62, and the check just below snaps it
        // to 60 in the same step.
        if (GlobalManager.GloCurrentGameState == GameState.RightGuide)
        {
            
            if (Input.GetButton("Fire1"))
            {
                if (guideObj)
                {
                    Destroy(guideObj);
                }
                guideObj = null;
                rigidbody2D.isKinematic = false;
                GlobalManager.GloCurrentGameState = GameState.Playing;
                if (transform.localEulerAngles.z < leftMaxAngles || transform.localEulerAngles.z >= rightMaxAngles - 5f)
                {
                    transform.Rotate(Vector3.forward, 150f * Time.deltaTime);
                }
                if (transform.localEulerAngles.z >= leftMaxAngles)
                {
                    if (transform.localEulerAngles.z < leftMaxAngles + 10f)
                    {
                        transform.localRotation = Quaternion.Euler(0, 0, leftMaxAngles);
                    }
                }
            }
            else
            {
                rigidbody2D.velocity = Vector3.zero;
                rigidbody2D.isKinematic = true;
            }
            
        }
        // LeftGuide is the reverse: holding Fire1 keeps the body frozen, and releasing returns to
        // Playing with one step back toward the right limit. No panel is created for this guide.
        if (GlobalManager.GloCurrentGameState == GameState.LeftGuide)
        {
            
            if (Input.GetButton("Fire1"))
            {
                rigidbody2D.velocity = Vector3.zero;
                rigidbody2D.isKinematic = true;
            }
            else
            {
                rigidbody2D.isKinematic = false;
                GlobalManager.GloCurrentGameState = GameState.Playing;
                if (transform.localEulerAngles.z != rightMaxAngles)
                {
                    rotateBackInterSpeed = rotateBackSpeed + 100f;
                    transform.Rotate(Vector3.back, 150f * Time.deltaTime);
                }
            }
        }

        if (GlobalManager.GloCurrentGameState == GameState.Playing)
        {
            
            // A press or release while above NormalSpeed cuts the speed back to NormalSpeed, so
            // only steady input lets it keep climbing toward higherSpeed.
            if (Input.GetMouseButtonDown(0) && forwardMovementSpeed > NormalSpeed)
            {
                forwardMovementSpeed = NormalSpeed;
            }
            if (Input.GetMouseButtonUp(0) && forwardMovementSpeed > NormalSpeed)
            {
                forwardMovementSpeed = NormalSpeed;
            }
            if (forwardMovementSpeed <= higherSpeed)
            {
                forwardMovementSpeed += higherAddSpeed;
            }
            
            if (Input.GetButton("Fire1"))
            {
                // Turning left rotates while z is under 60 or at least 310. A step that lands
                // between 60 and 70 is clamped to 60, which keeps the turn from passing the left
                // limit.
                if (transform.localEulerAngles.z < leftMaxAngles || transform.localEulerAngles.z >= rightMaxAngles - 5f)
                {
                    transform.RotateAround(leftPoint.position, Vector3.forward, 150f * Time.deltaTime);
                }
                if (transform.localEulerAngles.z >= leftMaxAngles)
                {
                    if (transform.localEulerAngles.z < leftMaxAngles + 10f)
                    {
                        transform.localRotation = Quaternion.Euler(0, 0, leftMaxAngles);
                    }
                }
            }
            else
            {
                // Turning back rotates clockwise around rightPoint until z equals 315, and a step
                // landing between 310 and 315 is snapped to 315. For example, from 316 one
                // 3-degree step gives 313, which then snaps to 315.
                if (transform.localEulerAngles.z != rightMaxAngles)
                {
                    rotateBackInterSpeed = rotateBackSpeed + 100f;
                    transform.RotateAround(rightPoint.position, Vector3.back, 150f * Time.deltaTime);
                }
                if (transform.localEulerAngles.z > rightMaxAngles - 5f)
                {
                    if (transform.localEulerAngles.z < rightMaxAngles)
                    {
                        rotateBackInterSpeed = 0;
                        transform.localRotation = Quaternion.Euler(0, 0, rightMaxAngles);
                    }
                }
            }
            
            // GetRelativeVector turns headDir's local offset into a world direction for the body's
            // current rotation. Normalizing it makes the velocity magnitude exactly
            // forwardMovementSpeed, whatever the length of that offset.
            polliwogVelocity = rigidbody2D.GetRelativeVector(headDir.localPosition);
            rigidbody2D.velocity = polliwogVelocity.normalized * forwardMovementSpeed;
        }
        // This runs in every non-paused state, including the guides and GameOver.
        UIManager.instance.UpdateRoleDistance(transform.position);
    }

    private void roleDisappear()
    {
        // This is the first stage of RoleDie: the role grows to 1.2 and fades its alpha to 0, both
        // over 0.5 s. When the fade completes, it calls destroyRole on this object with the role
        // as its argument.
        Hashtable scaleParam = new Hashtable();
        scaleParam.Add("scale", new Vector3(1.2f, 1.2f, 1f));
        scaleParam.Add("time", 0.5f);
        scaleParam.Add("easetype", iTween.EaseType.easeInOutQuart);
        iTween.ScaleTo(this.gameObject, scaleParam);

        Hashtable fadeToParam = new Hashtable();
        fadeToParam.Add("amount", 0);
        fadeToParam.Add("time", 0.5f);
        fadeToParam.Add("easetype", iTween.EaseType.easeInOutQuart);
        fadeToParam.Add("oncomplete", "destroyRole");
        fadeToParam.Add("oncompleteparams", this.gameObject);
        fadeToParam.Add("oncompletetarget", this.gameObject);
        iTween.FadeTo(this.gameObject, fadeToParam);
    }

    /// <summary>
    /// Final stage of the death chain: disables the collider so no more triggers fire, starts the
    /// camera zoom-out and plays the end sound. It then moves every child of every group in this
    /// object's Generator.objectsList 2 units toward the role over 1 s; the direction is the role
    /// minus the child, normalized and scaled by 2.
    /// </summary>
    private void destroyRole(GameObject role)
    {
        Vector3 rolePos = role.transform.position;
        role.GetComponent<Collider2D>().enabled = false;
        cameraZooming();
        Vector3 direction;
        Generator gen = this.transform.GetComponent<Generator>();
        AudioManager.PlayAudioEffect("S07 End A", AudioEffectType.Normal);
        foreach (GameObject group in gen.objectsList)
        {
            foreach (Transform child in group.transform)
            {
                direction = rolePos - child.position;
                Hashtable itweenParam = new Hashtable();
                itweenParam.Add("amount", direction.normalized * 2f);
                itweenParam.Add("time", 1);
                itweenParam.Add("easetype", iTween.EaseType.easeOutCubic);
                iTween.MoveAdd(child.gameObject, itweenParam);
            }
        }
    }

    /// <summary>
    /// Tweens the orthographic size from its current value to 6 larger over 0.5 s, passing each
    /// value to zoomCamera; for example, a size of 5 widens to 11.
    /// </summary>
    private void cameraZooming()
    {
        mainCameraOrthographicSize = mainCamera.orthographicSize;
        Hashtable inputParam = new Hashtable();
        inputParam.Add("from", mainCameraOrthographicSize);
        inputParam.Add("to", mainCameraOrthographicSize + 6f);
        inputParam.Add("time", 0.5f);
        inputParam.Add("onupdate", "zoomCamera");
        iTween.ValueTo(this.gameObject, inputParam);
    }
    void zoomCamera(float value)
    {
        mainCamera.orthographicSize = value;
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Triggers are ignored outside Playing, so guide zones, pickups and obstacles do nothing
        // while paused, during a guide or after GameOver. This also keeps a second obstacle from
        // ending the run twice.
        if (GlobalManager.GloCurrentGameState != GameState.Playing)
        {
            return;
        }
        if (col.name.Equals("GuideRightTrigger"))
        {
            // The null check stops a guide from restarting while its panel exists.
            if (null == guideObj)
            {
                GlobalManager.GloCurrentGameState = GameState.RightGuide;
                rigidbody2D.velocity = Vector2.zero;
                rigidbody2D.isKinematic = true;
                guideObj = Singleton<AssetManager>.Instance.LoadUI("PanelRightGuide");
                guideObj.transform.parent = nguiCameraObj.transform;
                guideObj.transform.localPosition = Vector3.zero;
                guideObj.transform.localRotation = Quaternion.identity;
                guideObj.transform.localScale = Vector3.one;
            }
        }
        if (col.name.Equals("GuideLeftTrigger"))
        {
            if (null == guideObj)
            {
                GlobalManager.GloCurrentGameState = GameState.LeftGuide;
                rigidbody2D.velocity = Vector2.zero;
                rigidbody2D.isKinematic = true;
            }

        }
        // Any collider whose name contains ephemera counts as a pickup: it is destroyed at once,
        // and its effect is removed after 1 s.
        if (col.name.IndexOf("ephemera") > -1)
        {
            AudioManager.PlayAudioEffect("S05 Eat A", AudioEffectType.Normal);
            UIManager.instance.OnGetEphemera(col.transform.position);
            GameObject loadedEffect = Singleton<AssetManager>.Instance.LoadEffect("getEphemeraEffect");
            loadedEffect.transform.position = col.transform.position;
            loadedEffect.transform.rotation = Quaternion.identity;
            Destroy(col.gameObject);
            destroyObj(loadedEffect, 1);
        }

        if (col.gameObject.tag.Equals("Lotus") || col.gameObject.tag.Equals("ScreenEdge") || col.gameObject.tag.Equals("fish"))
        {

            if (guideObj)
            {
                Destroy(guideObj);
            }

            // Safe mode ignores lotus and fish hits, but a ScreenEdge hit still ends the run. The
            // guide panel is destroyed before this check in every case.
            if (col.gameObject.tag.Equals("Lotus") || col.gameObject.tag.Equals("fish"))
            {
                if (GlobalManager.GloRoleCurrentState == RoleState.SafeMode)
                {
                    return;
                }
            }
            AudioManager.PlayAudioEffect("S06 Stop A", AudioEffectType.Normal);
            AudioManager.StopMoveBGMusic();
            // The death height is the obstacle's y. OnRevive uses it as the restart point, and it
            // also updates the best height.
            GlobalManager.GloRoleDeadPosY = col.transform.position.y;
            if (GlobalManager.GloRoleDeadPosY > Singleton<UserData>.Instance.BestDistancePosY)
            {
                Singleton<UserData>.Instance.BestDistancePosY = GlobalManager.GloRoleDeadPosY;
            }

            Singleton<GameData>.Instance.statisticalData((int)GAParametersName.deads, GlobalManager.GloCurrentDistance);
            Singleton<GameData>.Instance.statisticalData((int)GAParametersName.smCounter, GlobalManager.GloCurrentDistance);

            Singleton<TaskManager>.Instance.checkTaskList(GameParamsName.task_day_once_swimM, GlobalManager.GloCurrentDistance);
            Singleton<TaskManager>.Instance.checkTaskList(GameParamsName.task_day_acc_swimM, Singleton<UserData>.Instance.DaySwimM);

            // Switching to GameOver stops further triggers and the Playing branch of FixedUpdate.
            GlobalManager.GloCurrentGameState = GameState.GameOver;

            rigidbody2D.velocity = Vector2.zero;
            rigidbody2D.isKinematic = true;

            // The best distance and the new-record flag apply only to normal games. Challenge
            // games keep their own best, stored together with the revive count reached.
            if (GlobalManager.GloCurrentDistance > Singleton<UserData>.Instance.BestDistance
                && GlobalManager.CurrenGameType == GameType.NormalType)
            {
                Singleton<UserData>.Instance.BestDistance = GlobalManager.GloCurrentDistance;
                UIManager.instance.IsNewRecord = true;
            }
            if (GlobalManager.CurrenGameType == GameType.ChallengeType) {
                if (GlobalManager.GloCurrentDistance > Singleton<UserData>.Instance.BestChallengeDistance && GlobalManager.CurrenGameType == GameType.ChallengeType)
                {
                    Singleton<UserData>.Instance.BestChallengeDistance = GlobalManager.GloCurrentDistance;
                    Singleton<UserData>.Instance.ResurrectionCount = GlobalManager.GloReviveCount;
                }
                ChallengeRevive();
            } 
            else if(GlobalManager.CurrenGameType == GameType.NormalType)
            {
                judgeRevive();
            }


            Singleton<AchievementsManager>.Instance.UnlockEphemeraCount(Singleton<UserData>.Instance.EphemeraCount);
            Singleton<AchievementsManager>.Instance.UnlockOnceEphemeraCount(GlobalManager.OneGameGetEphemeraCount);
            Singleton<AchievementsManager>.Instance.UnlockBestDistance(GlobalManager.GloCurrentDistance);
        }
    }
    /// <summary>
    /// Places the role at x 0 on the recorded death height and starts a 5 s safe mode.
    /// </summary>
    public void OnRevive()
    {
        AudioManager.PlayMoveBGMusic();
        transform.position = new Vector3(0, GlobalManager.GloRoleDeadPosY, transform.position.z);
        StartCoroutine("openSafeMode", 5);
    }
    /// <summary>
    /// Safe-mode timeline with an interval of 5: alpha goes from 0.3 to 0.6 over 3.5 s, then
    /// closeSafeModeWarning blinks it from 0.6 to 1 every 0.25 s, and at 5 s closeSafeMode ends the
    /// blink and clears SafeMode. The speed restarts at 0, and roleRenderer is first fetched here,
    /// which changeAlpha relies on.
    /// </summary>
    IEnumerator openSafeMode(int interval)
    {
        GlobalManager.GloRoleCurrentState = RoleState.SafeMode;
        roleRenderer = this.GetComponent<SpriteRenderer>();
        rigidbody2D.isKinematic = false;
        forwardMovementSpeed = 0;
        GlobalManager.GloCurrentGameState = GameState.Playing;

        Hashtable roleFadeInSafeMode = new Hashtable();
        roleFadeInSafeMode.Add("from", 0.3f);
        roleFadeInSafeMode.Add("name", "roleFadeInSafeMode");
        roleFadeInSafeMode.Add("to", 0.6f);
        roleFadeInSafeMode.Add("time", 3.5f);
        roleFadeInSafeMode.Add("onupdate", "changeAlpha");
        roleFadeInSafeMode.Add("oncomplete", "closeSafeModeWarning");
        roleFadeInSafeMode.Add("oncompletetarget", this.gameObject);

        iTween.ValueTo(this.gameObject, roleFadeInSafeMode);

        yield return new WaitForSeconds(interval);
        closeSafeMode();
    }

    private void closeSafeModeWarning()
    {
        Hashtable closeSafeModeWarning = new Hashtable();
        closeSafeModeWarning.Add("from", 0.6f);
        closeSafeModeWarning.Add("name", "closeSafeModeWarning");
        closeSafeModeWarning.Add("to", 1f);
        closeSafeModeWarning.Add("time", 0.25f);
        closeSafeModeWarning.Add("looptype", iTween.LoopType.loop);
        closeSafeModeWarning.Add("onupdate", "changeAlpha");

        iTween.ValueTo(this.gameObject, closeSafeModeWarning);
    }

    private void closeSafeMode()
    {
        // Only the looping blink is stopped by name, so the role's full alpha is set back here.
        iTween.StopByName(this.gameObject, "closeSafeModeWarning");
        changeAlpha(1f);
        GlobalManager.GloRoleCurrentState = RoleState.None;
    }

    private void changeAlpha(float value)
    {
        // Only the alpha changes; the sprite's tint channels are kept.
        roleRenderer.color = new Color(roleRenderer.color.r, roleRenderer.color.g, roleRenderer.color.b, value);
    }
    
    public void RoleDie()
    {
        roleDisappear();
    }

    void judgeRevive()
    {

        // The interstitial is shown at most once each time IsTrueForADS is set, because the flag
        // is cleared right after.
        if (GlobalManager.IsTrueForADS)
        {
            ShowADS.istance.GameOver();
            GlobalManager.IsTrueForADS = false;
        }

        // Each normal-mode death raises the count, so the price in ephemera is 51 minus the count,
        // with a floor of 30. The 1st death costs 50, the 10th costs 41, and the 21st and later
        // cost 30. Start resets the count to 0.
        GlobalManager.GloReviveCount++;
        GlobalManager.GloNeedEphemeraCountToRevive = 51 - GlobalManager.GloReviveCount;
        if (GlobalManager.GloNeedEphemeraCountToRevive < 30)
        {
            GlobalManager.GloNeedEphemeraCountToRevive = 30;
        }
        // With fewer ephemera than the price, only game over is offered; otherwise UIManager
        // offers the revive.
        if (Singleton<UserData>.Instance.EphemeraCount < GlobalManager.GloNeedEphemeraCountToRevive)
        {
            UIManager.instance.OnGameOver();
        }
        else if (Singleton<UserData>.Instance.EphemeraCount >= GlobalManager.GloNeedEphemeraCountToRevive)
        {
            UIManager.instance.OnJudgeRevive();
        }
    }
    /// <summary>
    /// Challenge deaths show the same one-shot ad but go straight to UIManager's challenge revive,
    /// with no ephemera check.
    /// </summary>
    private void ChallengeRevive() {

        if (GlobalManager.IsTrueForADS)
        {
            ShowADS.istance.GameOver();
            GlobalManager.IsTrueForADS = false;
        }
        UIManager.instance.OnChallengeRevive();

    }
    void destroyObj(GameObject obj, float timeDelay)
    {
        Destroy(obj,timeDelay);
    }
    /// <summary>
    /// When the app goes to the background the game pauses through UIManager; nothing is done here
    /// when it comes back.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            UIManager.instance.OnPause();
        }
    }
}
