/*
 * Shows the best distance and the current count from user data in labels under the UI root camera.
 * It also reports total game time to the achievement manager and calls checkTaskList with 1 and 1.
 * A static instance lets other code call changeUI to refresh the count label.
 */
using UnityEngine;

public class MainUIManager : MonoBehaviour
{
    public static MainUIManager instance;

    private GameObject labelBestDisObj;
    public GameObject ephemeraCountObj;

    void Awake()
    {
        // Assigned in Awake, so the instance is available to other scripts' Start methods.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        this.labelBestDisObj = GameObject.Find("UI Root/Camera/labelBestDistance");
        this.ephemeraCountObj = GameObject.Find("UI Root/Camera/ephemeraCount");

        //显示最好的距离
        labelBestDisObj.GetComponent<UILabel>().text = Singleton<UserData>.Instance.BestDistance.ToString();
        //显示当前蝌蚪数量
        ephemeraCountObj.GetComponent<UILabel>().text = Singleton<UserData>.Instance.EphemeraCount.ToString();

        //游戏时长成就
        Singleton<AchievementsManager>.Instance.UnlockTimeSpent(Singleton<UserData>.Instance.GameTime);

        //累计登录
        Singleton<TaskManager>.Instance.checkTaskList(1, 1);
    }

    public void changeUI()
    {
        // Skips the refresh while the label object is unset, such as before Start has found it.
        if (ephemeraCountObj != null)
            ephemeraCountObj.GetComponent<UILabel>().text = Singleton<UserData>.Instance.EphemeraCount.ToString();
    }
}
