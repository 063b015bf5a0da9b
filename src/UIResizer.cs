/*
 * Compares the screen size with the last recorded size each frame and raises the static UIResize
 * event once per change, then records the new size. DontDestroyOnLoad keeps this watcher across
 * scenes.
 */
using UnityEngine;

public class UIResizer : MonoBehaviour {

    public delegate void UIChanges();
    public static event UIChanges UIResize;

    Rect res;

    // Use this for initialization
    void Start () {

        DontDestroyOnLoad(gameObject);

        res = new Rect();

        res.width = Screen.width;

        res.height = Screen.height;

    }

    // Update is called once per frame
    void Update () {

        if (res.width != Screen.width || res.height != Screen.height)
        {

            if (UIResize != null)
                UIResize();

            res.width = Screen.width;

            res.height = Screen.height;

        }

    }

}
