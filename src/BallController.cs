/*
 * Runs one throw-and-score round: a tap while Stable launches the ball sideways by the slider,
 * Update watches it until it stops, then the Stoped coroutine scores the throw and resets. UI
 * texts are found by name in Start, and money and record are kept in PlayerPrefs under Money and
 * Record.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BallController : MonoBehaviour
{
    State state;
    Ball ball;
    SliderController slider;
    Text win;
    Text total;
    float distance;
    int ran;
    bool tap;
    Vector3 startPosition;
    Text disT;
    Text record;

    #region Standart
    void Start () {
        win = GameObject.Find("Win").GetComponent<Text>();
        total = GameObject.Find("Total").GetComponent<Text>();
        ball = GameObject.Find("ball").GetComponent<Ball>();
        slider = GameObject.Find("Slider").GetComponent<SliderController>();
        disT = GameObject.Find("Distance").GetComponent<Text>();
        ball.gameObject.SetActive(false);
        total.text = PlayerPrefs.GetInt("Money").ToString() + "$";
        win.transform.parent.gameObject.SetActive(false);
        disT.transform.parent.gameObject.SetActive(false);
        startPosition = transform.position;
        record = GameObject.Find("Record").GetComponent<Text>();
        record.text = PlayerPrefs.GetInt("Record").ToString() + "m";
    }
    void Update() {
      if (state == State.Moveble && ball.Check()) {
        StartCoroutine(Stoped());
        // Switching to Stoped right after starting the coroutine keeps this frame-by-frame check
        // from starting it a second time.
        state = State.Stoped;
      }
      if (state == State.Stable && tap){
        state = State.Moveble;
        ball.gameObject.SetActive(true);
        // A slider value of 0.5 gives no sideways push; Puf negates the offset.
        ball.Puf(slider.slider.value - 0.5f);
        slider.gameObject.SetActive(false);
        tap = false;
      }
      total.text = PlayerPrefs.GetInt("Money").ToString() + "$";
    }
    #endregion
    #region Public
    public void Click () {
        if (state == State.Stable)
            tap = true;
    }
    IEnumerator Stoped(){
      // Measured from this controller's own start z, so a ball rolling toward negative z gives a
      // positive distance.
      distance = startPosition.z - ball.transform.position.z;
      disT.text = ((int)distance).ToString() + "m";
      yield return new WaitForSeconds(0.5f);
      win.transform.parent.gameObject.SetActive(true);
      disT.transform.parent.gameObject.SetActive(true);
      // The payout stays within ten percent of the distance: 40 m gives a float from 36 to 44,
      // truncated to a whole amount.
      ran = (int)UnityEngine.Random.Range(distance - distance/10, distance + distance/10);
      win.text = "+" + ran.ToString() + "$";
      PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + ran);
      if ((int)distance > PlayerPrefs.GetInt("Record")){
        PlayerPrefs.SetInt("Record", (int)distance);
        record.text = PlayerPrefs.GetInt("Record").ToString() + "m";
      }
      yield return new WaitForSeconds(2);
      transform.position = startPosition;
      ball.ToStartPos();
      ball.gameObject.SetActive(false);
      slider.gameObject.SetActive(true);
      // Back to Stable, so the next tap launches again.
      state = State.Stable;
      win.transform.parent.gameObject.SetActive(false);
      disT.transform.parent.gameObject.SetActive(false);
    }
    #endregion 
}
