/*
 * Spawns a pair of cloud prefabs on the background canvas every three to six seconds: Cloud[0] at
 * x 839 and Cloud[1] at x -819, each at a random height between -350 and -50. The Cloud array must
 * hold at least two prefabs.
 */
using UnityEngine;
using System.Collections;

public class CloudGenMM : MonoBehaviour {

    public GameObject[] Cloud;
    private Transform canvas;
    private float tempTime;

    // Use this for initialization
    void Start () {
        // canvas is assigned on the next line, well before the coroutine's first wait of at least
        // three seconds ends.
        StartCoroutine(MoveClouds());
        canvas = GameObject.Find("CanvasBackground").transform;
    }

    private IEnumerator MoveClouds()
    {
        yield return new WaitForSeconds(Random.Range(3f, 6f));
        GameObject cloud = Instantiate(Cloud[0]);
        cloud.transform.SetParent(canvas, false);
        cloud.GetComponent<RectTransform>().anchoredPosition = new Vector2(839f, Random.Range(-50f, -350f));

        cloud = Instantiate(Cloud[1]);
        cloud.transform.SetParent(canvas, false);
        cloud.GetComponent<RectTransform>().anchoredPosition = new Vector2(-819f, Random.Range(-50f, -350f));

        // Starting a fresh coroutine repeats the cycle for as long as the object stays active.
        StartCoroutine(MoveClouds());
    }

}
