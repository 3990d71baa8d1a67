/*
 * Moves the object back and forth along its own right axis every frame, bouncing between two world
 * x positions. A private flag holds the current direction. The step is scaled by frame time, so
 * speed is in units per second.
 */
using UnityEngine;

public class AS_showMove : MonoBehaviour {
    public float xStop1 = -100;
    public float xStop2 = 100;
    public float speed = 25;
    private bool turn = false;
	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        if (turn == false)
        {
            if (transform.position.x < xStop2)
            {
                transform.position += transform.right * Time.deltaTime * speed;
            }

            // This check runs after the step, so the turn happens on the same frame the object
            // reaches xStop2. The object may end slightly past it.
            if (transform.position.x >= xStop2)
            {
                turn = true;
            }
        }
        else
        {
            if (transform.position.x > xStop1)
            {
                transform.position += -transform.right * Time.deltaTime * speed;
            }
            else
            {
                turn = false;
            }
        }
    }
}
