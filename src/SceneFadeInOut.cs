/*
 * Fades a full-screen UI Image toward clear, black or white while a flag is set. The public
 * methods only set flags and LevelToLoad, and Update does the fading. Color.Lerp moves a fixed
 * fraction of the remaining distance, so the alpha only approaches its target, and the 0.05 and
 * 0.95 thresholds end each fade.
 */
using UnityEngine;
using UnityEngine.UI;
public class SceneFadeInOut : MonoBehaviour
{
    bool sceneStarting;
    bool sceneEnding;
    Image SceneFadeImage;
    public float fadeSpeed = 1.5f;
    int LevelToLoad;
    int flag = -1;
    bool BoolMonkeyKingBorn = false;
    void Awake()
    {
        SceneFadeImage = GetComponent<Image>();
    }
    void Update()
    {
        if (sceneStarting)
        {
            StartScene();
        }
        if (sceneEnding)
        {
            EndScene(LevelToLoad);
        }
        if (BoolMonkeyKingBorn)
        {
            SceneToWhite();
        }

    }

    void FadeToClear()
    {
        // At 1.5 and 50 frames per second, t is 0.03, so an alpha falling from 1 passes below 0.05
        // after about 98 frames, roughly 2 s.
        SceneFadeImage.color = Color.Lerp(SceneFadeImage.color, Color.clear, fadeSpeed * Time.deltaTime);
    }
    void FadeToBlack()
    {
        SceneFadeImage.color = Color.Lerp(SceneFadeImage.color, Color.black, fadeSpeed * Time.deltaTime);
    }
    void FadeToWhite()
    {
        SceneFadeImage.color = Color.Lerp(SceneFadeImage.color, Color.white, fadeSpeed * Time.deltaTime);
    }
    void StartScene()
    {
        FadeToClear();
        if (SceneFadeImage.color.a < 0.05f)
        {
            SceneFadeImage.color = Color.clear;
            SceneFadeImage.enabled = false;
            sceneStarting = false;
            // Once clear, the image is disabled and the current level reloads by its build index.
            Application.LoadLevel(Application.loadedLevel);
        }
    }
    void EndScene(int level)
    {
        FadeToBlack();
        if (SceneFadeImage.color.a >= 0.95f)
        {
            sceneEnding = false;
            Application.LoadLevel(level);
        }
    }

    void SceneToWhite()
    {
        FadeToWhite();
        if (SceneFadeImage.color.a >= 0.95f)
        {
            // The white fade only stops here; no level is loaded.
            BoolMonkeyKingBorn = false;
        }
    }

    public void MonkeyKingBorn()
    {
        BoolMonkeyKingBorn = true;
    }

    /// <summary>
    /// LevelToLoad holds build indices: 0 here and 1 from OnScreenClick. OnBackToMainMenuClick
    /// keeps whichever was set last, which is 0 by default.
    /// </summary>
    public void BackToMainMenu()
    {
        LevelToLoad = 0;
        sceneEnding = true;
    }

    public void FadeSceneOutAndReloadScene()
    {
        sceneStarting = true;
    }

    public void OnScreenClick()
    {
        LevelToLoad = 1;
        sceneEnding = true;
    }

    public void OnBackToMainMenuClick()
    {
        sceneEnding = true;
    }

}
