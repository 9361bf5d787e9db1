/*
 * Starts loading the MainGame scene in the background when the menu opens and holds it back until
 * ActivateScene lets it switch in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public List<GameObject> pages = new List<GameObject>();
    public GameObject mainPanel;
    public GameObject intro;
    public int introPage;
    AsyncOperation async;
    // Start is called before the first frame update
    void Start()
    {
        // Started by name, so the string must match the coroutine method.
        StartCoroutine("load");
    }
    IEnumerator load()
    {
        async = SceneManager.LoadSceneAsync("MainGame");
        async.allowSceneActivation = false;
        yield return async;
    }

    public void ActivateScene()
    {
        async.allowSceneActivation = true;
    }
}
