/*
 * Slides a ghost arm down at moveSpeed units per second until it passes below y = -30 and is
 * destroyed; SetMaterial restyles its sprites and lines.
 */
using UnityEngine;

public class GhostArm : MonoBehaviour
{
    public float moveSpeed = 5;

	// Update is called once per frame
	void Update ()
    {
        transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);

        // Don't go offscreen
        if (transform.position.y < -30)
            Destroy(gameObject);
	}

    public void SetMaterial(Material mat)
    {
        // Covers this object and its active descendants, so the hands and both arm lines change
        // together.
        SpriteRenderer[] rends = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer r in rends)
        {
            r.material = mat;
        }

        LineRenderer[] lines = GetComponentsInChildren<LineRenderer>();
        foreach (LineRenderer l in lines)
        {
            l.material = mat;
        }
    }
}
