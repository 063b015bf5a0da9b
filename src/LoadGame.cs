/*
 * Fills a progress image in random steps, then shows an ad and loads scene 3. Ok hides the panel,
 * shows an ad and brings the panel back after 1.5 s, and while active, Update blinks the wifi icon
 * every 0.8 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadGame : MonoBehaviour
{
    public Image image;
    public Image wifi;
    public GameObject panel;
    void Start () {
      StartCoroutine(Loading());
    }
    bool active = false;
    float rate = 0.8f;
    void Update () {
      if (rate < 0){
        wifi.gameObject.SetActive(!wifi.gameObject.activeInHierarchy);
        rate = 0.8f;
      }
      if (active)
        rate -= Time.deltaTime;
    }
    IEnumerator Loading() {
      // From an empty fill, 10 to 13 raises of 0.08 to 0.1 reach 0.99, each after a 4 to 7 s wait.
      while (image.fillAmount < 0.99f)
        {
            float rand = Random.Range(4f, 7f);
            yield return new WaitForSeconds(rand);
            image.fillAmount += Random.Range(0.08f, 0.1f);
        }
      Adsetus.ShowAd();
      SceneManager.LoadScene(3);
      active = true;
    }
    public void Ok (){
      wifi.gameObject.SetActive(true);
      rate = 0.8f;
      active = false;
      panel.SetActive(false);
      StartCoroutine(OpenAgain());
    }
    IEnumerator OpenAgain (){
      Adsetus.ShowAd();
      yield return new WaitForSeconds(1.5f);
      panel.SetActive(true);
      active = true;
    }
}
