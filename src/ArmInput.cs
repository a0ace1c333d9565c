using UnityEngine;
 
public class ArmInput : MonoBehaviour
{
    //if true, it'll flip the hand so it doesn't bend awkwardly
    public bool isLeft;
    /// <summary>
    /// Offset from this object's position; Start adds the world position once, so it is treated as
    /// a world point after that.
    /// </summary>
    public Vector3 defaultPosition;

    /// <summary>
    /// Axis names must exist in the Input Manager, or GetAxisRaw throws.
    /// </summary>
    public string horizontal;
    public string vertical;
    //drag the 'Hand' into this
    public Transform hand;

    //how long the second arm will be extended by
    public float armLength = 5.5f;
    //how fast it moves
    public float moveSpeed = 25f;
    //how long before the hand moves back to forward position after stop being pressed
    public float defaultDelay = 1f;

    /// <summary>
    /// Kept as a field but only read within the same frame it is set.
    /// </summary>
    private Vector3 desiredPos;
    /// <summary>
    /// Counts idle time since input stopped; any input above the deadzone sets it back to zero.
    /// </summary>
    private float timer;

    void Start()
    {
        //needed in case we want to move the character around in the world, since this is set up with transform applied
        defaultPosition += transform.position;
    }

    /// <summary>
    /// Hand rotation is derived from where the hand actually is, not from desiredPos, so it turns
    /// smoothly while moving.
    /// </summary>
    void Update()
    {
        //get the input and set it as a vector
        Vector3 input = new Vector3(Input.GetAxisRaw(horizontal), Input.GetAxisRaw(vertical), 0);
        //if there is any input above a deadzone...
        if (input.sqrMagnitude > 0.1f)
        {
            //...reset the timer...
            timer = 0;

            //...cache the magnitude...
            float mag = input.magnitude;
            //...then remember, we want the direction, so we can work out the new point relative to the transform position...
            input /= mag;
            //..clamp the input... just in case
            mag = Mathf.Min(1, mag);
            //...and 'ease' it to make it look nice
            mag *= mag;
            //this means we have a nice direction X magnitude ...
            input *= (mag);

            //...adjust the end point based on that direction and our hand length...
            desiredPos = new Vector3(transform.position.x + (input.x * armLength), transform.position.y + (input.y * armLength), 0);
             
            //...move towards to the position...
            hand.position = Vector3.MoveTowards(hand.position, desiredPos, Time.deltaTime * moveSpeed);

            //...work out the square direction...
            Vector3 sqrDir = hand.position - transform.position;
            //...convert that to angles...
            float zAngle = Mathf.Atan2(sqrDir.y, sqrDir.x) * Mathf.Rad2Deg;
            //...and then set our rotation, flipping the hands on the Y axis if we're on the left
            hand.localRotation = Quaternion.AngleAxis(isLeft ? zAngle + 180 : zAngle, Vector3.forward);
        }
        //otherwise, if our hand is not in it's default position...
        else if (hand.position != defaultPosition)
        {
            //...add to our timer...
            timer += Time.deltaTime;
            //...if we've hit our default delay...
            if (timer > defaultDelay)
            {
                //...start moving back towards our default position...
                hand.position = Vector3.MoveTowards(hand.position, defaultPosition, Time.deltaTime * moveSpeed);

                //the look soooo smoooth
                Vector3 sqrDir = hand.position - transform.position;
                // Angle of the hand relative to the shoulder, e.g. straight up gives 90 degrees.
                float zAngle = Mathf.Atan2(sqrDir.y, sqrDir.x) * Mathf.Rad2Deg;
                // The left hand gets an extra 180 degrees so it points outward instead of inward.
                hand.localRotation = Quaternion.AngleAxis(isLeft ? zAngle + 180 : zAngle, Vector3.forward);
            }
        }
    }
}
