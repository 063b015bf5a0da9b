/*
 * Toggles all game sound through AudioListener.volume and a button sprite, storing the choice in
 * PlayerPrefs "Volume" as 1 for on and -1 for off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Volume : MonoBehaviour
{
    Button button;
    public Sprite on, off;
    bool isOn;
    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();

        // GetInt returns 0 for a missing key, so 0 is treated as a first run and becomes on;
        // muting stores -1 rather than 0 so the choice survives this check.
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            PlayerPrefs.SetInt("Volume", 1);
        }

        if (PlayerPrefs.GetInt("Volume") == 1)
        {
            isOn = true;
        }
        else
        {
            AudioListener.volume = 0;
            isOn = false;
            button.image.sprite = off;
        }
       button.onClick.AddListener(delegate { Change(); });
    }

    public void Change()
    {
        if (isOn)
        {
            AudioListener.volume = 0;
            isOn = false;
            button.image.sprite = off;
            PlayerPrefs.SetInt("Volume", -1);
        }
        else
        {
            AudioListener.volume = 1;
            isOn = true;
            button.image.sprite = on;
            PlayerPrefs.SetInt("Volume", 1);
        }
    }
}
