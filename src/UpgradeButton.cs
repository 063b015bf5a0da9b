/*
 * Shows and charges an upgrade price kept in PlayerPrefs under "Next". When free is set, a click
 * only calls Adsetus.ShowAd. Update enables the paid button only while Money is at least Next.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour
{
    public bool free;
    Button button;
    
    Text text;

    public int price { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        text = GetComponentInChildren<Text>();
        price = PlayerPrefs.GetInt("Next");
        // A stored 0 means no price yet, so a first price from 840 to 969 is drawn and saved;
        // Random.Range on ints excludes the upper bound.
        if (price == 0)
        {
            price = Random.Range(840,970);
            PlayerPrefs.SetInt("Next", price);
        }
        if (!free)
        {
            button.onClick.AddListener(Upgrade);
            text.text = price.ToString() + "$";
        }
        else
        {
            button.onClick.AddListener(ShowAd);
        }
    }

    void Upgrade()
    {
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - price);
        // Each purchase draws the next price from 2 to just under 3 times the last one; a price of
        // 900 gives 1800 to 2699.
        price = Random.Range(price * 2, price * 3);
        PlayerPrefs.SetInt("Next", price);
        text.text = price.ToString() + "$";
    }

    void ShowAd()
    {
        Adsetus.ShowAd();
    }

    private void Update()
    {
        if (!free)
        {
            if (PlayerPrefs.GetInt("Money") < PlayerPrefs.GetInt("Next"))
            {
                button.interactable = false;
            }
            else
            {
                button.interactable = true;
            }
        }
    }
}
