/*
 * Classifies a drag from a start point as left, right, up or down once it moves far enough within
 * one second, then holds that result until Init runs again.
 */
using UnityEngine;

public static class Direction
{
	private static Vector3 initPosition = Vector3.zero;
	private static float initClickTime = 0.0f;
	public static float intervalLenght = 0.0f;

	private static EDirection direction = EDirection.N;

	public enum EDirection {
		N,	// None
		L,
		R,
		U,
		D
	}


	public static void Init(Vector3 position) {
		direction = EDirection.N;

		initPosition = position;
		initClickTime = Time.realtimeSinceStartup;

		// The threshold is set once, from 2 mm in world units, and only while it is not positive.
		if (intervalLenght <= 0.0f)
			intervalLenght = PriveLio.BMTool.ConvertMillimeterToWorldLength (Scene.SceneCamera, 2.0f);
	}

	/// <summary>
	/// Only x and y count, and a direction that is already set comes back unchanged.
	/// </summary>
	public static EDirection CheckDirection(Vector3 position) {
		if (direction == EDirection.N) {
			float squaredX = (initPosition.x - position.x) * (initPosition.x - position.x);
			float squaredY = (initPosition.y - position.y) * (initPosition.y - position.y);
			
			float distance = Mathf.Sqrt (squaredX + squaredY);
			float time = Time.realtimeSinceStartup - initClickTime;

			// If the move has not passed the threshold within one second, the result stays N.
			if (distance > intervalLenght && time <= 1.0f) {
				// A tie goes horizontal, so a move of (3, 3) gives R.
				if (squaredX >= squaredY) {
					if (initPosition.x > position.x)
						direction = EDirection.L;
					else
						direction = EDirection.R;
				} else {
					if (initPosition.y > position.y)
						direction = EDirection.D;
					else
						direction = EDirection.U;
				}
			}
		}

		return direction;
	}
}
