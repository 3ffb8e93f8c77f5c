/*
 * Each frame, turns the transform by speed degrees around the axis picked in Around. The axis is
 * local and there is no delta-time scaling, so the turn rate follows the frame rate.
 */
using UnityEngine;

public class RotorsRotate : MonoBehaviour
{
	public float speed;

	public RotorsRotate.RotateAround Around;

	public enum RotateAround
	{
		Around_X,

		Around_Y,

		Around_Z
	}


	private void Update()
	{
		switch (this.Around)
		{
			case RotorsRotate.RotateAround.Around_X:
				base.transform.Rotate(this.speed, 0f, 0f);
				break;
			case RotorsRotate.RotateAround.Around_Y:
				base.transform.Rotate(0f, this.speed, 0f);
				break;
			case RotorsRotate.RotateAround.Around_Z:
				base.transform.Rotate(0f, 0f, this.speed);
				break;
		}
	}
}
