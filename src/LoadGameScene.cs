/*
 * Plays the given clip on the first AudioSource found, sizes the bar and text to the screen,
 * pulses the text, and steps the bar to 100 before loading scene 3. ResizeUI runs again on every
 * UIResizer.UIResize event while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadGameScene : MonoBehaviour {
  //Main variables
  [Range(0.001f, 0.01f)]
  public float animSpeed;
  public Text loadingText;
  public Slider loadBar;
  public AudioClip clip;
  public Image checkConnection;
  AudioSource audioSource;
  bool scaleUp = false;

  void Start () {
      checkConnection.gameObject.SetActive(false);
      audioSource = FindObjectOfType(typeof(AudioSource)) as AudioSource;
      audioSource.clip = clip;
      audioSource.Play();
      ResizeUI();
      loadBar.value = 0;
      StartCoroutine(LoadProgress());
  }
  void OnEnable () {
    UIResizer.UIResize += ResizeUI;
  }
  void OnDisable () {
    UIResizer.UIResize -= ResizeUI;
  }
  /// <summary>
  /// The text grows by animSpeed per frame until its scale reaches 1.2, then shrinks until it drops
  /// below 1 and grows again; at 0.01 each half takes about 20 frames.
  /// </summary>
  void Update (){
    if (scaleUp && loadingText.rectTransform.localScale.x < 1.2f)
      loadingText.rectTransform.localScale += new Vector3(animSpeed, animSpeed, 0);
    else {
      scaleUp = false;
      loadingText.rectTransform.localScale -= new Vector3(animSpeed, animSpeed, 0);
      if (loadingText.rectTransform.localScale.x < 1f)
        scaleUp = true;
    }
  }
  public void ResizeUI () {
      // The bar is 80% of the screen width and an eighth of its height, lifted by that height; at
      // 1080x1920 that is 864x240, raised 240.
      loadBar.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width - Screen.width*0.2f, Screen.height / 8);
      loadBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Screen.height / 8);
      loadingText.rectTransform.sizeDelta = new Vector2(Screen.width / 4, Screen.height / 8);
      loadingText.rectTransform.anchoredPosition = new Vector2(loadBar.GetComponent<RectTransform>().anchoredPosition.x + loadBar.GetComponent<RectTransform>().sizeDelta.x / 2 - loadingText.rectTransform.sizeDelta.x / 2, loadBar.GetComponent<RectTransform>().anchoredPosition.y + loadingText.rectTransform.sizeDelta.y * 1.2f);
  }
  IEnumerator LoadProgress () {
      loadBar.value += 5;
      yield return new WaitForSecondsRealtime(5f);
      // The bar moves in steps of 5 from 0, so the equality at 50 is met; the integer Range
      // excludes its max, so each wait is 0, 1 or 2 seconds.
      while (loadBar.value < 100) {
          loadBar.value += 5;
          if (loadBar.value == 50){
            Adsetus.ShowAd();
          }
          yield return new WaitForSecondsRealtime(Random.Range(0, 3));
      }
      SceneManager.LoadScene(3);
  }
  public void DisableCheckConnect (){
    checkConnection.gameObject.SetActive(false);
  }
}
