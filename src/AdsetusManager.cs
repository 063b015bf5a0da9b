/*
 * Survives scene loads and hands the inspector key to Adsetus.Init once.
 */
using UnityEngine;

public class AdsetusManager : MonoBehaviour {

    public string adsetusKey;

    void Start () {
        DontDestroyOnLoad(gameObject);
        Adsetus.Init (adsetusKey);
    }
}
