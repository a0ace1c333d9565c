/*
 * Reloads the scene at build index 1 whenever Restart is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartLevel : MonoBehaviour
{
    public void Restart()
    {
        SceneManager.LoadScene(1);
    }
}
