/*
 * Walks the intro character right at 1.5 units per second. The first trigger toggles camera
 * following; the second toggles it back, fixes the camera, stops walking, idles the animation and
 * starts the talk.
 */
using UnityEngine;

public class PlayerIntro : MonoBehaviour
{
    private CameraBehaviour cameraBehaviour;
    private TalkSequence talkSequence;
    private Animator myAnim;
    private bool movePlayer = true;

    // Use this for initialization
    void Start ()
    {
        cameraBehaviour = Camera.main.GetComponent<CameraBehaviour>();
        // Needs an object tagged GameController that carries a TalkSequence.
        talkSequence = GameObject.FindGameObjectWithTag("GameController").GetComponent<TalkSequence>();
        myAnim = transform.GetChild(0).GetComponent<Animator>();
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // Triggers are matched by object name, so renaming those objects stops these reactions.
        if (other.name == "TriggerCameraFollow")
        {
            // Toggle Follow
            cameraBehaviour.ToggleFollowPlayer();
        }

        if (other.name == "TriggerCameraFollow2")
        {
            cameraBehaviour.ToggleFollowPlayer();
            cameraBehaviour.SetStandardPos();
            movePlayer = false;
            // Start talk sequence
            talkSequence.StartTalk();
            // Set Animation to idle
            myAnim.SetTrigger("GoToIdle");
        }
    }

    void Update()
    {
        if (movePlayer)
            transform.Translate(Vector3.right * Time.deltaTime * 1.5f);
    }
}
