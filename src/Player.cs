/*
 * Tracks one player's hands, score and combo multiplier. Each Hit alternates the hit sprite, adds
 * sc times the current multiplier and then raises it, while Miss drops it back to 1. SetPlacement
 * shows the end-of-round rank sprite in the given color.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public Transform leftHand;
    public Transform rightHand;
    public Animator hitText;
    public Sprite ooga;
    public Sprite booga;
    public Sprite[] placement;
    public Text multiplierText;

    private bool alternateHitText;
    private int score;
    private int multiplier;

    // Use this for initialization
    void Start ()
    {
        score = 0;
        multiplier = 1;
	}

    public void Hit(int sc)
    {
        // Set HitText sprite (and alternate between 2 sprites
        hitText.GetComponent<SpriteRenderer>().sprite = alternateHitText ? booga : ooga;
        alternateHitText = !alternateHitText;

        // Play HitText animation
        hitText.SetTrigger("Play");

        // Add Score and Multiplier stuff
        score += multiplier * sc;
        // Raised only after scoring, so with sc = 10 three straight hits add 10, 20 and 30 and
        // leave the text at x4.
        multiplier++;
        multiplierText.text = "x" + multiplier;
    }

    public void Miss()
    {
        // Set mutliplier back to 1
        multiplier = 1;
        multiplierText.text = "x" + multiplier;
    }

    public int GetScore()
    {
        return score;
    }

    public void SetPlacement(int place, Color col)
    {
        // place indexes the placement array, so it must be below that array's length.
        transform.FindChild("Placement").GetComponent<SpriteRenderer>().sprite = placement[place];
        transform.FindChild("Placement").GetComponent<SpriteRenderer>().color = col;
        transform.FindChild("Placement").GetComponent<Animator>().SetTrigger("Play");
    }
}
