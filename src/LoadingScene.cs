/*
 * Shows a progress bar and a label whose text comes from LanguageManager, then loads MainUI
 * asynchronously once the Facebook SDK reports it is initialized. The load's progress is copied
 * into the bar every frame, and OnClick loads MainScene directly instead.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;

public class LoadingScene : MonoBehaviour
{

    bool isLoading;

    GameObject btnOKObj;
    GameObject logoObj;
    GameObject progressObj;
    UITexture progressBar;
    UILabel labelLoadScene;
    AsyncOperation async;
    int progress;
    // Use this for initialization
    void Start()
    {
        progressObj = GameObject.Find("UI Root/Camera/progress/Fg");
        progressBar = progressObj.GetComponent<UITexture>();
        progressBar.fillAmount = 0;

        labelLoadScene = GameObject.Find("UI Root/Camera/progress/labelLoadScene").GetComponent<UILabel>();
        labelLoadScene.text = Singleton<LanguageManager>.Instance.getValue("正在加載場景... ");

    }


	// Update is called once per frame
	void Update () {
        if (FB.IsInitialized && !isLoading)
        {
            // isLoading is set before the coroutine starts, so the load begins only once even
            // though Update keeps seeing FB.IsInitialized as true.
            isLoading = true;

            StartCoroutine(loadScene());
        }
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
        async = Application.LoadLevelAsync("MainUI");
        yield return async;
    }


}
