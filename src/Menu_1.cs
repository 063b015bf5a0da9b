/*
 * Runs the main menu. On start it counts launches in PlayerPrefs and restores the saved music
 * volume into both the slider and a music player kept alive across scenes. It also lays out every
 * widget from the current screen size. ResizeUI runs at start and again whenever UIResizer raises
 * UIResize, and each run snaps the options panel back to its closed spot. Options slides that
 * panel in or out through coroutines, with two flags that stop slides from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Menu_1 : MonoBehaviour, IPointerClickHandler
{
    public Button start, options,quit;

    public Image optionPanel,logo;

    public Slider musicLevel;

    public Text volumeText;

    public Toggle graphic, blur, mute;

    /// <summary>
    /// optionsEnabled is true only while the panel rests fully open; isWorked is true while a slide
    /// coroutine runs, and both are cleared together when a slide ends.
    /// </summary>
    public bool optionsEnabled, isWorked;

    public AudioSource musicPlayer;

    void OnEnable()
    {
        UIResizer.UIResize += new UIResizer.UIChanges(ResizeUI);
    }
    void OnDisable()
    {
        UIResizer.UIResize -= new UIResizer.UIChanges(ResizeUI);
    }
    void Start()
    {
        PlayerPrefs.SetInt("StartsCount", PlayerPrefs.GetInt("StartsCount")+1);
        // The counter was just raised, so it reads 1 only on the first launch, when the default
        // volume 0.33 is stored; later launches keep the saved value.
        if (PlayerPrefs.GetInt("StartsCount") == 1)
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.33f);
        }
        Debug.Log(PlayerPrefs.GetInt("StartsCount"));
        // Keeps the music player's object through scene loads, so the music carries on into later
        // scenes.
        DontDestroyOnLoad(musicPlayer.gameObject);
        // The slider is set before its listener is added, so this start-up assignment is not
        // written back to PlayerPrefs.
        musicLevel.value = musicPlayer.volume = PlayerPrefs.GetFloat("MusicVolume");
        musicLevel.onValueChanged.AddListener(delegate (float value) {
            musicPlayer.volume= value;
            PlayerPrefs.SetFloat("MusicVolume", musicLevel.value);
        });
        ResizeUI();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log(eventData.pointerCurrentRaycast.gameObject);
        // A click anywhere but on the panel itself closes the panel, and only while it is fully
        // open; Options starts no second close while one is sliding.
        if (!eventData.pointerCurrentRaycast.gameObject.Equals(optionPanel.gameObject) && optionsEnabled)
        {
            Options();
        }
    }

    public void ResizeUI()
    {
        // Sizes use integer division of the screen size; at 1920x1080 the logo is 960x270, placed
        // at (480, -135).
        logo.rectTransform.sizeDelta = new Vector2(Screen.width / 2, Screen.height / 4);
        logo.rectTransform.anchoredPosition = new Vector2(logo.rectTransform.sizeDelta.x / 2, -logo.rectTransform.sizeDelta.y / 2);
        start.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width / 4, Screen.height / 6);
        options.GetComponent<RectTransform>().sizeDelta = quit.GetComponent<RectTransform>().sizeDelta = start.GetComponent<RectTransform>().sizeDelta;
        // Buttons are 480x180 at 1920x1080 and stack downward by one button height: start at (240,
        // 450), options at (240, 270), quit at (240, 90).
        start.GetComponent<RectTransform>().anchoredPosition = new Vector2(start.GetComponent<RectTransform>().sizeDelta.x/2, (Screen.height / 2) - start.GetComponent<RectTransform>().sizeDelta.y/2);
        options.GetComponent<RectTransform>().anchoredPosition = start.GetComponent<RectTransform>().anchoredPosition - new Vector2(0, options.GetComponent<RectTransform>().sizeDelta.y);
        quit.GetComponent<RectTransform>().anchoredPosition = options.GetComponent<RectTransform>().anchoredPosition - new Vector2(0, quit.GetComponent<RectTransform>().sizeDelta.y);
        
        optionPanel.rectTransform.sizeDelta = new Vector2(Screen.width / 3, Screen.height);
        // An x of half the panel width is the closed spot where CloseOptions stops, and
        // OpenOptions slides to its negative; at 1920 wide that is 320 and -320.
        optionPanel.rectTransform.anchoredPosition = new Vector2(optionPanel.rectTransform.sizeDelta.x/2, 0);
        musicLevel.GetComponent<RectTransform>().sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 10);
        musicLevel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, optionPanel.rectTransform.sizeDelta.y / 8);

        volumeText.rectTransform.sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 12);
        volumeText.rectTransform.anchoredPosition = musicLevel.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, volumeText.rectTransform.sizeDelta.y + musicLevel.GetComponent<RectTransform>().sizeDelta.y / 2);

        graphic.GetComponent<RectTransform>().sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 10);
        graphic.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -optionPanel.rectTransform.sizeDelta.y / 8);

        blur.GetComponent<RectTransform>().sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 10);
        blur.GetComponent<RectTransform>().anchoredPosition = graphic.GetComponent<RectTransform>().anchoredPosition - new Vector2(0, blur.GetComponent<RectTransform>().sizeDelta.y);

        mute.GetComponent<RectTransform>().sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 10);
        mute.GetComponent<RectTransform>().anchoredPosition = blur.GetComponent<RectTransform>().anchoredPosition - new Vector2(0, mute.GetComponent<RectTransform>().sizeDelta.y);
        Debug.Log("Resized Options");

        // The panel was just moved to its closed spot, so the open flag is cleared to match, and
        // the next Options press opens it again.
        optionsEnabled = false;
    }

    public void StartGame()
    {
        Adsetus.ShowAd();
        SceneManager.LoadScene(2);
    }
    public void Options()
    {
        // Only an idle panel starts a slide: a closed panel opens after Adsetus.ShowAd, an open
        // one closes, and a press during a slide does nothing.
        if (!optionsEnabled&&!isWorked)
        {
            Adsetus.ShowAd();
            isWorked = true;
            StartCoroutine(OpenOptions());
        }
        else if (optionsEnabled && !isWorked)
        {
            isWorked = true;
            StartCoroutine(CloseOptions());
        }
    }

    IEnumerator OpenOptions()
    {
        // Moves 10 units per frame; at 1920 wide, going from 320 to -320 takes 64 frames, and a
        // half-width that is not a multiple of 10 overshoots the stop by under 10 units.
        while(optionPanel.rectTransform.anchoredPosition.x > -optionPanel.rectTransform.sizeDelta.x / 2 )
        {
            optionPanel.rectTransform.anchoredPosition -= new Vector2(10, 0);
            yield return null;
        }
        optionsEnabled = true;
        isWorked = false;
    }
    IEnumerator CloseOptions()
    {
        while (optionPanel.rectTransform.anchoredPosition.x < optionPanel.rectTransform.sizeDelta.x / 2)
        {
            optionPanel.rectTransform.anchoredPosition += new Vector2(10, 0);
            yield return null;
        }
        optionsEnabled = false;
        isWorked = false;
    }
    
    public void Quit()
    {
        Adsetus.ShowAd();
        Application.Quit();
    }
}
