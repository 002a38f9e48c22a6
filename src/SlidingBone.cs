/*
 * Animates a textured square, drawn with immediate-mode GUI, from one center, rotation and half
 * size to another over a set time. The constructor stores both poses and starts the clock. DoGUI,
 * called on each GUI pass, shapes elapsed time with SlideCurve or a smooth step and draws the
 * blended square.
 */
using UnityEngine;

public class SlidingBone
{
	private Vector2 _StartCenterLocation;

	private float _StartRotation;

	private float _StartHalfSize;

	private Vector2 _EndCenterLocation;

	private float _EndRotation;

	private float _EndHalfSize;

	private float _StartSlideTime;

	private float _TotalSlideTime;

	public AnimationCurve SlideCurve;

	public SlidingBone(Vector2 inStartCenterLocation, float inStartRotation, float inStartHalfSize, Vector2 inEndCenterLocation, float inEndRotation, float inEndHalfSize, float inDuration)
	{
		_StartCenterLocation = inStartCenterLocation;
		_StartRotation = inStartRotation;
		_StartHalfSize = inStartHalfSize;
		_EndCenterLocation = inEndCenterLocation;
		_EndRotation = inEndRotation;
		_EndHalfSize = inEndHalfSize;
		StartSliding(inDuration);
		SlideCurve = null;
	}

	public void StartSliding(float inTotalSlideTime)
	{
		_StartSlideTime = Time.timeSinceLevelLoad;
		_TotalSlideTime = inTotalSlideTime;
	}

	public void DoGUI(Texture2D inTexture)
	{
		// Elapsed fraction of the slide: 0.5 s into a 2 s slide gives 0.25. Nothing here clamps
		// it.
		float progress = (Time.timeSinceLevelLoad - _StartSlideTime) / _TotalSlideTime;
		// Without a curve, SmoothStep clamps to 0..1, so the square holds the end pose once time
		// runs out.
		float t = SlideCurve != null ? SlideCurve.Evaluate(progress) : Mathf.SmoothStep(0f, 1f, progress);
		Vector3 position = MathfUtils.LerpUnclamped(_StartCenterLocation, _EndCenterLocation, t);
		float rotation = MathfUtils.LerpUnclamped(_StartRotation, _EndRotation, t);
		float halfSize = MathfUtils.LerpUnclamped(_StartHalfSize, _EndHalfSize, t);
		Matrix4x4 matrix = GUI.matrix;
		// The rect below is centered on the origin, so this transform rotates the square about its
		// own center.
		GUI.matrix = matrix * Matrix4x4.TRS(position, Quaternion.Euler(0f, 0f, rotation), Vector3.one);
		GUI.DrawTexture(new Rect(-halfSize, -halfSize, halfSize * 2f, halfSize * 2f), inTexture);
		// Restores the matrix so later GUI drawing is unaffected.
		GUI.matrix = matrix;
	}
}
