using UnityEngine;
using System.Collections.Generic;

public class SwipeReader : MonoBehaviour
{
	// mouse coordinates go from bottom left to upper right
    public SwipePattern[] swipePatterns; // a swipe pattern is a list of swipe directions to be swiped in order.
    public SwipePattern currentSwipePattern;
    public int currentLine = 0;
    private List<Vector2> swipePoints; // record of points that construct the swipe path
    private bool swiping = false; // are we currently in the middle of a swipe attempt?
    private Vector2 targetPoint; // the location a player needs to reach to succesfully swipe
    public SwipeState swipeState = SwipeState.WaitingToSwipe;
    public WaveManager waveManager; // overlord's waveManager
    public float minimumSwipeDelta = 5f;
    private float swipeDuration = 0f;
    public TrailRenderer cursor;
    public Camera otherCamera;

    public enum SwipeState
    {
        WaitingToSwipe,
        FirstLine,
        Turning,
        AdditionalLine
    }

    void Start ()
    {
        swipePoints = new List<Vector2>();
        Debug.Log(Vector2.Angle(new Vector2(0, 0), new Vector2(55, 55)) * Mathf.Rad2Deg);
        Debug.Log(Mathf.Atan2(55, 55) * Mathf.Rad2Deg);
        currentLine = 0;
    }

    public void InitializeSwipe(int swipeType)
    {
        currentSwipePattern = swipePatterns[Random.Range(0,swipePatterns.Length)];
        swipeState = SwipeState.FirstLine;
    }
	
	void Update ()
    {
        waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
        if (swiping)
        {
            swipeDuration += Time.deltaTime;
        }

        if(swipeState == SwipeState.WaitingToSwipe)
        {
            return;
        }
        else
        {
            if(swipeState == SwipeState.FirstLine)
            {
                FirstSwipe();
            }
            if(swipeState == SwipeState.Turning)
            {
                Turning();
            }
            if(swipeState == SwipeState.AdditionalLine)
            {
                AdditionalSwipe();
            }
        }
    }

    #region SwipeFunctions
    private void FirstSwipe()
    {
        if (swiping) // currently swiping?
        {
            if (!Input.GetMouseButton(0)) // permanent swipe while pressing down...
            {
                ReportToOverlord(false); // if the player ever lets up on the mouse, is considered not succeeding
                return;
            }

            if (Vector3.Distance(Input.mousePosition, swipePoints[swipePoints.Count - 1]) > minimumSwipeDelta) // if player has dragged mouse away from point, record it...
            {
                swipePoints.Add(Input.mousePosition); // log the point
                MoveCursorToMouse();
            }

            // has the player swiped far enough past 300 pixels?
            if (Vector2.Distance(swipePoints[0], swipePoints[swipePoints.Count - 1]) >= Vector2.Distance(swipePoints[0], targetPoint))
            {
                Debug.Log("success?");
                // check whether all points are in correct angle bounds...
                bool failedToSwipe = false;
                for (int i = 1; i < swipePoints.Count; i++) // starting at 1 because number 0 is initial; nothing else to check b/c this is the first skip
                {
                    float pointAngle = GetAngleInDegrees(swipePoints[0], swipePoints[i]);

                    if (!SwipePattern.IsInsideAngleBounds(currentSwipePattern.swipeLines[0], swipePoints[0], swipePoints[i]))
                    {
                        failedToSwipe = true;
                        break;
                    }
                }

                // swipe failed
                if (failedToSwipe)
                {
                    ReportToOverlord(false); // if the line traveled from the start to the end was not inside swipe pattern bounds
                    return;
                }
                else if (currentSwipePattern.swipeLines.Length == 1)
                {
                    ReportToOverlord(true);
                }
                else // swipe pattern didn't fail, and it's a longer pattern.
                {
                    Debug.Log("move to stage 2...");
                    swipeState = SwipeState.Turning;
                }
            }
        }

        else // ...first time pressing down?
        {
            if (Input.GetMouseButton(0))
            {
                swipeDuration = 0f;
                swiping = true;
                swipePoints.Add(Input.mousePosition);
                targetPoint = new Vector2(Input.mousePosition.x + 300, Input.mousePosition.y);
            }
        }
    }

    private void AdditionalSwipe()
    {
        if (!Input.GetMouseButton(0)) // permanent swipe while pressing down...
        {
            ReportToOverlord(false); // if the player ever lets up on the mouse, is considered not succeeding
            return;
        }

        if (Vector3.Distance(Input.mousePosition, swipePoints[swipePoints.Count - 1]) > minimumSwipeDelta) // if player has dragged mouse away from point, record it...
        {
            swipePoints.Add(Input.mousePosition); // log the point
            MoveCursorToMouse();
        }

        // has the player swiped far enough past 300 pixels?
        if (Vector2.Distance(swipePoints[0], swipePoints[swipePoints.Count - 1]) >= Vector2.Distance(swipePoints[0], targetPoint))
        {
            Debug.Log("success?");
            bool failedToSwipe = false;
            for (int i = 1; i < swipePoints.Count; i++) // starting at 1 because number 0 is initial
            {
                float pointAngle = GetAngleInDegrees(swipePoints[0], swipePoints[i]);

                if (!SwipePattern.IsInsideAngleBounds(currentSwipePattern.swipeLines[currentLine], swipePoints[0], swipePoints[i]))
                {
                    failedToSwipe = true;
                    break;
                }
            }
            
            if (failedToSwipe)
            {
                ReportToOverlord(false); // if the line traveled from the start to the end was not inside swipe pattern bounds
                return;
            }
            else if (currentSwipePattern.swipeLines.Length == currentLine + 1)
            {
                ReportToOverlord(true);
            }
            else
            {
                Debug.Log("move to stage 2...");
                swipeState = SwipeState.Turning;
            }
        }
    }

    private void Turning()
    {
        if (!Input.GetMouseButton(0)) // permanent swipe while pressing down...
        {
            ReportToOverlord(false); // if the player ever lets up on the mouse, is considered not succeeding
            return;
        }



        if (Vector3.Distance(Input.mousePosition, swipePoints[swipePoints.Count - 1]) > minimumSwipeDelta) // if player has dragged mouse away from point, record it...
        {
            swipePoints.Add(Input.mousePosition); // log the point
            MoveCursorToMouse();

            if (!SwipePattern.IsInsideAngleBounds(currentSwipePattern.swipeLines[currentLine], swipePoints[swipePoints.Count - 2], swipePoints[swipePoints.Count - 1]) && // fails to get a straight line
                !SwipePattern.IsInsideAngleBounds(currentSwipePattern.swipeLines[currentLine + 1], swipePoints[swipePoints.Count - 2], swipePoints[swipePoints.Count - 1]) && // and fails to get a turn
                Vector2.Distance(swipePoints[swipePoints.Count - 2], swipePoints[swipePoints.Count - 1]) > 50)
            {
                ReportToOverlord(false); // if the line traveled from the start to the end was not inside swipe pattern bounds
                return;
            }

            if (SwipePattern.IsInsideAngleBounds(currentSwipePattern.swipeLines[currentLine + 1], swipePoints[swipePoints.Count - 2], swipePoints[swipePoints.Count - 1]))
            {
                // move two points forward in list, and clear the rest...
                List<Vector2> newPoints = new List<Vector2>(2);
                newPoints.Add(swipePoints[swipePoints.Count - 2]);
                newPoints.Add(swipePoints[swipePoints.Count - 1]);
                swipePoints.Clear();
                swipePoints = newPoints;
                currentLine++;
                targetPoint = new Vector2(swipePoints[0].x, swipePoints[0].y - 300);

                swipeState = SwipeState.AdditionalLine;
                Debug.Log("turning!");
            }
        }
    }
    #endregion SwipeFunctions

    private void ReportToOverlord(bool passed)
    {
        if (passed)
        {
            waveManager.currentSwipeType = 1;
            Debug.Log("succeeded swipe!");
        }
        else
        {
            waveManager.currentSwipeType = 0;
            Debug.Log("failed swipe!");
        }
        swiping = false;
        swipePoints.Clear();
        currentLine = 0;
        swipeState = SwipeState.WaitingToSwipe;
    }

    // for debugging
    private void OnDrawGizmos()
    {
        if (swiping && swipePoints.Count > 0)
        {
            int i = 0;
            Gizmos.color = Color.white;
            Gizmos.DrawWireSphere(VectorXYToXZ(targetPoint), 25);
            Gizmos.DrawWireSphere(VectorXYToXZ(swipePoints[i]), 5);
            i++;
            for (; i < swipePoints.Count; i++)
            {
                Gizmos.DrawLine(VectorXYToXZ(swipePoints[i]), VectorXYToXZ(swipePoints[i-1]));
                Gizmos.DrawWireSphere(VectorXYToXZ(swipePoints[i]), 5);
            }
        }
    }

	private Vector3 VectorXYToXZ(Vector3 input)
    {
		return new Vector3(input.x - Screen.width * .5f, 0, input.y - Screen.height * .5f);
	}

	private float GetAngleInDegrees(Vector2 from, Vector2 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
    }

    private void MoveCursorToMouse()
    {
    }
}
