/*
 * Hides the menu panel and every talk bubble at start. StartTalk runs Dialog, which shows five
 * bubbles in turn for two seconds each, then moves the camera to the menu position and reveals the
 * menu with its entry animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TalkSequence : MonoBehaviour
{
    public GameObject talkBubble_01;
    public GameObject talkBubble_02;
    public GameObject talkBubble_03;
    public GameObject talkBubble_04;
    public GameObject talkBubble_05;
    public Transform talkBubbleParent;
    public AudioClip talk;
    private GameObject menu;

    // Use this for initialization
    void Start ()
    {
        // GameObject.Find only returns active objects, so MenuPanel must be active at load; the
        // reference is kept because it could not be found again once disabled.
        menu = GameObject.Find("MenuPanel");
        menu.SetActive(false);
        // Disable all talk bubbles
        foreach (Transform child in talkBubbleParent)
        {
            child.gameObject.SetActive(false);
        }
	}
	
	// Coroutine
    public IEnumerator Dialog()
    {
        // One delay serves the opening pause and every bubble, so the whole dialog lasts six times
        // this value, 12 seconds.
        float waitTime = 2f;

        // Wait a little bit to start
        yield return new WaitForSeconds(waitTime);

        // Start
        GetComponent<AudioSource>().PlayOneShot(talk);
        talkBubble_01.SetActive(true);

        yield return new WaitForSeconds(waitTime);

        talkBubble_01.SetActive(false);
        talkBubble_02.SetActive(true);

        yield return new WaitForSeconds(waitTime);

        talkBubble_02.SetActive(false);
        talkBubble_03.SetActive(true);

        yield return new WaitForSeconds(waitTime);

        talkBubble_03.SetActive(false);
        talkBubble_04.SetActive(true);

        yield return new WaitForSeconds(waitTime);

        talkBubble_04.SetActive(false);
        talkBubble_05.SetActive(true);

        yield return new WaitForSeconds(waitTime);

        // Finish intro
        talkBubble_05.SetActive(false);
        Camera.main.GetComponent<CameraBehaviour>().SetMenuPos();
        menu.SetActive(true);
        menu.GetComponent<Animator>().Play("MenuInn");
    }

    // Can be called outside this script
    public void StartTalk()
    {
        StartCoroutine("Dialog");
    }
}
