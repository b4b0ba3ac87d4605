/*
 * Loads a named scene after a delay: process starts a coroutine on this component, and change
 * waits, logs the name, then loads the scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes the scene after a wait.
/// </summary>
public class SceneChanger : MonoBehaviour
{
    public void process(string sceneName, float waitTime)
    {
        this.StartCoroutine(this.change(sceneName, waitTime));
    }

    private IEnumerator change(string sceneName, float waitTime)
    {
        // Waits in scaled game time, and the load never happens if this component's object is
        // destroyed first.
        yield return new WaitForSeconds(waitTime);
        Debug.Log("change scene: " + sceneName);
        SceneManager.LoadScene(sceneName);
    }
}
