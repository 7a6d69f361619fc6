/*
 * Loads the Lobby scene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene("Lobby");
    }
}
