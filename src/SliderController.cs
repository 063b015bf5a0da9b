using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swings the slider value back and forth between 0 and 1, covering the full range in about 0.67 s.
/// </summary>
public class SliderController : MonoBehaviour
{
    public Slider slider;
    float direction = 1f;
    // Start is called before the first frame update
    void Start()
    {
        slider = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        // Exact equality works because the Slider clamps the value to its limits.
        if (slider.value==1)
        {
            direction = -1f;
        }
        if (slider.value==0)
        {
            direction = 1f;
        }
        slider.value += Time.deltaTime * direction*1.5f;
    }
}
