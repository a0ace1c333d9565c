/*
 * Slides the cloud right at moveSpeed / 5 units per second (5 gives one unit a second) and loops
 * it back to the left edge.
 */
using UnityEngine;

public class Clouds : MonoBehaviour
{
    public float moveSpeed;

    void Start()
    {
        
    }

    
    void Update()
    {
        transform.Translate(Vector3.right * moveSpeed / 5 * Time.deltaTime);

        //wrap around if it goes off-screen
        if (transform.position.x > 10) transform.position = new Vector3(-12, transform.position.y, transform.position.z);
    }
}
