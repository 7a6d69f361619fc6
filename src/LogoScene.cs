/*
 * After the logo animation reports completion, a coroutine waits changeSceneDelayAfterAnim seconds
 * (2 by default), then loads the Start scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LogoScene : MonoBehaviour
{
    public void OnAnimComplete()
    {
        StartCoroutine(ChangeScene());
    }
    System.Collections.IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(changeSceneDelayAfterAnim);
        SceneManager.LoadScene("Start");
    }
    public float changeSceneDelayAfterAnim = 2f;
}
