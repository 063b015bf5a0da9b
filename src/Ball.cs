using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour {

  Rigidbody _rigidbody;
  Vector3 direction;
  Vector3 startPosition;
  Vector3 torqueVector = new Vector3(6, 0, 0);
  float power;
  #region Standart
  void Awake () {
    power = PlayerPrefs.GetFloat("Power");
    // A missing key reads as 0, so the first run stores the default power of 50.
    if (power == 0) {
      power = 50f;
      PlayerPrefs.SetFloat("Power", power);
    }
    startPosition = transform.position;
    // Sideways x is left at zero here and set on each launch.
    direction = new Vector3(0, transform.up.y/2, transform.forward.z);
    _rigidbody = GetComponent<Rigidbody>();
  }
  #endregion
  #region Public
  public void Puf(float x){
    // The offset is negated, so a positive offset pushes toward negative x.
    direction.x = -x;
    _rigidbody.AddForce(direction*power, ForceMode.Impulse);
    _rigidbody.AddTorque(-torqueVector*power, ForceMode.Impulse);
  }
  public bool Check() {
    // Exact comparison, so this is true only once the body has fully stopped; it must have left its
    // start too, as a launch's impulse shows in the velocity only after the next physics step.
    if (_rigidbody.velocity == Vector3.zero && transform.position != startPosition)
      return true;
    return false;
  }
  void OnCollisionStay(Collision collision){
    // Each contact step adds 0.01 until drag passes 3, slowing the ball gradually.
    if (_rigidbody.drag <= 3){
      _rigidbody.drag += 0.01f;
      _rigidbody.angularDrag += 0.01f;
    }
  }
  public void ToStartPos(){
    Adsetus.ShowAd();
    transform.position = startPosition;
    _rigidbody.drag = 0;
    _rigidbody.angularDrag = 0.05f;
  }
  public void Upgrade (){
    // Each upgrade adds 1.5 to stored power, e.g. 50 becomes 51.5.
    PlayerPrefs.SetFloat("Power", PlayerPrefs.GetFloat("Power") + 1.5f);
    power = PlayerPrefs.GetFloat("Power");
  }
  public void FreeUpgrade () =>Upgrade();
}
#endregion
