/*
 * Holds a named list of swipe-line rules and checks whether the direction between two points falls
 * in a line's angle range.
 */
using System;
using UnityEngine;

public class SwipePattern : MonoBehaviour
{
	[Serializable]
	public class SwipeLine
	{
		public float minimumDistance;
		public float minimumAngle;
		public float maximumAngle;
	}
	public string referenceName;
	public SwipeLine[] swipeLines;
	
	public static bool IsInsideAngleBounds(SwipeLine line, Vector2 a, Vector2 b)
	{
		// Degrees, mapped from Atan2's -180..180 into 0..360.
		float angle = Mathf.Atan2(b.y - a.y, b.x - a.x) * Mathf.Rad2Deg;
		if (angle < 0f)
		{
			angle += 360f;
		}
		// A minimum above the maximum wraps through 0: 315 to 45 accepts 350 and 10 but not 90.
		if (line.minimumAngle > line.maximumAngle)
		{
			return (angle >= line.minimumAngle && angle < 360f) || (angle >= 0f && angle <= line.maximumAngle);
		}
		return angle >= line.minimumAngle && angle <= line.maximumAngle;
	}
}
