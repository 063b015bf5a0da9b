/*
 * Runs the loading screen. It sizes its text and spinner from the screen and pulses the text's
 * scale every frame. After a short wait it fades the background, text and spinner out, then calls
 * Adsetus.ShowAd and loads scene index 1. ResizeUI reruns on each UIResizer.UIResize event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartLoading : MonoBehaviour
{
    public Text loadingText;
    public Image backGround,circleLoad;

    [Range(0.001f,0.01f)]
    public float animSpeed;

    bool scaleUp;

    // Start is called before the first frame update
    void Start()
    {
        ResizeUI();
        StartCoroutine(Load());
    }

    void OnEnable()
    {
        UIResizer.UIResize += new UIResizer.UIChanges(ResizeUI);
    }
    void OnDisable()
    {
        UIResizer.UIResize -= new UIResizer.UIChanges(ResizeUI);
    }

    private void Update()
    {
        // The scale bounces between about 1 and 1.2: growth stops past 1.2, then the text shrinks
        // until it drops below 1. At animSpeed 0.01 each leg takes about 20 frames. scaleUp starts
        // false, so the first frames shrink.
        if (scaleUp && loadingText.rectTransform.localScale.x < 1.2f)
        {
            loadingText.rectTransform.localScale += new Vector3(animSpeed, animSpeed, 0);
        }
        else
        {
            scaleUp = false;
            loadingText.rectTransform.localScale -= new Vector3(animSpeed, animSpeed, 0);
            if(loadingText.rectTransform.localScale.x<1f)
                scaleUp = true;
        }
    }

    void ResizeUI()
    {
        loadingText.rectTransform.sizeDelta = new Vector2(Screen.width / 4, Screen.height / 8);
        circleLoad.rectTransform.sizeDelta = new Vector2(Screen.width / 10, Screen.width / 10);
    }

    IEnumerator Load()
    {
        while (Time.frameCount < 1)
            yield return null;
        yield return new WaitForSeconds(3);
        // Alpha drops by 0.01 per frame on all three images; from full opacity the loop runs about
        // 99 frames, and it ends on the background's alpha alone.
        while (backGround.color.a > 0.01f)
        {
            Color bgColor = backGround.color;
            Color lColor = loadingText.color;
            bgColor -= new Color(0, 0, 0, 0.01f);
            lColor -= new Color(0, 0, 0, 0.01f);
            backGround.color = bgColor;
            loadingText.color = lColor;
            Color cColor = circleLoad.color;
            cColor -= new Color(0, 0, 0, 0.01f);
            circleLoad.color = cColor;
            yield return null;
        }
        Adsetus.ShowAd();

        SceneManager.LoadScene(1);
    }
}
