/*
 * Waits for the end of the first frame, then loads the scene named Loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SampleLoad : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        SceneManager.LoadScene("Loading");
    }
}
