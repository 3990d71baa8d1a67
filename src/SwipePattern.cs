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
		float num = Mathf.Atan2(b.y - a.y, b.x - a.x) * 57.29578f;
		if (num < 0f)
		{
			num += 360f;
		}
		if (line.minimumAngle > line.maximumAngle)
		{
			return (num >= line.minimumAngle && num < 360f) || (num >= 0f && num <= line.maximumAngle);
		}
		return num >= line.minimumAngle && num <= line.maximumAngle;
	}
}
