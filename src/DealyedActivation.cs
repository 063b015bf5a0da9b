/*
 * Hides every direct child at start, then reveals them one at a time in random order after each
 * delay until all are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class DealyedActivation : MonoBehaviour {

    public float delay;
    List<Transform> childs;

    void Start () {
        childs = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) {
            childs.Add(transform.GetChild(i));
            transform.GetChild(i).gameObject.SetActive(false);
        }
        StartCoroutine(Enable());
    }

    IEnumerator Enable() {
        int rand = 0;
        // Number of reveals per wait: delay 0.5 with a 0.02 s frame gives 25*200 = 5000, so one
        // wait usually shows everything, while a result of 0 is raised to 1 so each wait reveals
        // at least one child.
        int iterations = Mathf.RoundToInt(delay / Time.deltaTime) * 200;
        if (iterations == 0)
            iterations = 1;
        while (childs.Count > 0) {
            yield return new WaitForSeconds(delay);
            for(int i = 0; i < iterations; i++) {
                if (childs.Count == 0)
                    yield break;
                rand = UnityEngine.Random.Range(0, childs.Count);
                childs[rand].gameObject.SetActive(true);
                childs.RemoveAt(rand);
                UnityEngine.Random.seed++;
            }
        }
    }
}
