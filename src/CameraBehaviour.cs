/*
 * Start puts the camera at a fixed start point, zoomed in to size 2.2. Every frame Update eases
 * both zoom and position toward the target fields. The public methods only change those targets,
 * so each change glides in over time. The dance toggle and the follow flag are the only state kept
 * between calls.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{
    float orthoSize;
    float targetOrthoSize;
    Vector3 targetPos;
    bool isDancing;
    Transform danceFocusPoint;

    float myOriginalXPos;

    Vector3 startPos;

    Transform player;

    bool followPlayer;

    void Start()
    {
        startPos = new Vector3(-4.9f, 0, transform.position.z);
        danceFocusPoint = GameObject.Find("DanceFocusPoint").transform;
        player = GameObject.FindGameObjectWithTag("Player").transform;

        Camera.main.orthographicSize = 2.2f;
        orthoSize = Camera.main.orthographicSize;
        targetOrthoSize = orthoSize;
        myOriginalXPos = transform.position.x;

        transform.position = startPos;

        targetPos = transform.position;
    }

    void Update()
    {
        // While following, the target drifts right at 1.5 units per second no matter where the
        // player is.
        if (followPlayer) targetPos += Vector3.right * Time.deltaTime * 1.5f;


        orthoSize = Camera.main.orthographicSize;
        Camera.main.orthographicSize = Mathf.Lerp(orthoSize, targetOrthoSize, 1 * Time.deltaTime);
        // The factor scales with frame time, so at 60 fps about 3.3% of the remaining gap closes
        // each frame; the camera slows as it nears the target.
        transform.position = Vector3.Lerp(transform.position, targetPos, 2 * Time.deltaTime);
    }

    public void ToggleDance()
    {
        // The first call zooms out to 3.5 and centres x on the focus point; the next goes to (0,
        // 1) at size 5.
        if (!isDancing)
        {
            targetOrthoSize = 3.5f;
            targetPos = new Vector3(danceFocusPoint.position.x, transform.position.y, transform.position.z);
            isDancing = true;
        } else if (isDancing)
        {
            targetOrthoSize = 5f;
            targetPos = new Vector3(0, 1, transform.position.z);
            isDancing = false;
        }
    }

    public void SetStandardPos()
    {
        targetPos = new Vector3(1.6f, 1, transform.position.z);
        targetOrthoSize = 4f;
    }

    public void SetMenuPos()
    {
        targetPos = new Vector3(1.72f, 2.9f, transform.position.z);
        targetOrthoSize = 4f;
    }

    public void ToggleFollowPlayer()
    {
        followPlayer = !followPlayer;
    }
}
