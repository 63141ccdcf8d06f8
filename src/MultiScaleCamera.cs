/*
 * Stores a target width, height, pixels-to-units ratio and scaling policy for the Camera on the
 * same object.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class MultiScaleCamera : MonoBehaviour {

	public float desiredWidth;
	public float desiredHeight;
	public float pixelsToUnits;

	public enum ScalePolicy{
		SHOW_ALL,
		EXACT_FIT,
		FIXED_WIDTH,
		FIXED_HEIGHT,
		NO_BORDER,
		STRETCH
	}
	
	public ScalePolicy scalePolicy = ScalePolicy.SHOW_ALL;

	void Start () {
	}
}
