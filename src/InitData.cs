/*
 * Fills a progress bar while the scene named LoadScene loads asynchronously: Start finds the bar
 * and label, sets the label text through LanguageManager and starts the load, and Update copies
 * the operation's progress into fillAmount each frame. OnClick instead loads MainScene at once.
 */
using UnityEngine;
using System.Collections;

public class InitData : MonoBehaviour
{

    bool isLoading;

    GameObject btnOKObj;
    GameObject logoObj;
    GameObject progressObj;
    UITexture progressBar;
    UILabel labelLoadData;
    AsyncOperation async;
    int progress;
    // Use this for initialization
    void Start()
    {
        progressObj = GameObject.Find("UI Root/Camera/progress/fg");
        labelLoadData = GameObject.Find("UI Root/Camera/progress/labelLoadData").GetComponent<UILabel>();
        labelLoadData.text = Singleton<LanguageManager>.Instance.getValue("正在讀取數據... ");
        progressBar = progressObj.GetComponent<UITexture>();
        progressBar.fillAmount = 0;
        StartCoroutine(loadScene());

    }


	// Update is called once per frame
	void Update () {
        
        if (async != null)
        {
            progressBar.fillAmount = async.progress;
        }

	}

    void changeValue(float value)
    {
        progressBar.fillAmount = value;
    }

    public void OnClick()
    {
        Application.LoadLevel("MainScene");
    }


    IEnumerator loadScene()
    {
        // The operation is kept in a field so that Update can poll its progress.
        async = Application.LoadLevelAsync("LoadScene");
        yield return async;
    }


}
