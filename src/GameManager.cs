/*
 * Turns on the fader at start and caches the main camera's CameraBehaviour; StartGame and StopGame
 * play or stop this object's audio and toggle dance mode.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private CameraBehaviour cameraBehaviour;
    public GameObject fader;

	// Use this for initialization
	void Start ()
    {
        fader.SetActive(true);
        cameraBehaviour = Camera.main.GetComponent<CameraBehaviour>();
	}

    void StartGame()
    {
        GetComponent<AudioSource>().Play();
        cameraBehaviour.ToggleDance();
    }

    void StopGame()
    {
        GetComponent<AudioSource>().Stop();
        cameraBehaviour.ToggleDance();
    }
}
