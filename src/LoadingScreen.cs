using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// On the Resources prefab "LoadingScreen": shows a tip, loads the scene a frame later and stays
/// through the load until the new scene is there.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public Text m_tipText;

    public void StartLoad(string scene)
    {
        DontDestroyOnLoad(gameObject);
        m_tipText.text = Tips.GetRandomTip();
        StartCoroutine(LoadSequence(scene));
    }

    IEnumerator LoadSequence(string scene)
    {
        // One frame so the screen is drawn before the old scene goes.
        yield return null;
        SceneManager.LoadScene(scene);
        // The new scene is built at the end of the frame of the load.
        yield return null;
        Destroy(gameObject);
    }
}
