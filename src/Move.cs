/*
 * Moves the object up and down along its own up axis every frame, bouncing between two world y
 * positions. A private flag holds the direction, and speed is in units per second.
 */
using UnityEngine;

public class Move : MonoBehaviour {
    public float yStop1 = -100;
    public float yStop2 = 100;
    public float speed = 25;
    private bool turn = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (turn == false)
        {
            if(transform.position.y < yStop2)
            {
                transform.position += transform.up * Time.deltaTime * speed;
            }

            if (transform.position.y >= yStop2)
            {
                turn = true;
            }
        }
        else
        {
            if (transform.position.y > yStop1)
            {
                transform.position += -transform.up * Time.deltaTime * speed;
            }
            else
            {
                // At the bottom the flag flips one frame after passing yStop1. At the top it flips
                // on the frame the object arrives.
                turn = false;
            }
        }
	}
}
