/*
 * Moves the camera between named, serialized positions. TransitionToPosition finds the position by
 * name and starts an NGUI position tween on this object from where it stands now.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named places for the camera it sits on; TransitionToPosition glides it to one.
/// </summary>
public class CameraTransitionManager : MonoBehaviour
{
	[Serializable]
	public class CameraPosition
	{
		public string Name;
		public Vector3 Position;
	}

	[SerializeField] private List<CameraPosition> _Positions = new List<CameraPosition>();
	[SerializeField] private float _TransitionDuration = 0.5f;

	public void TransitionToPosition(string inName)
	{
		// With duplicate names, the first in the list wins; an unknown name only logs and leaves
		// the camera still.
		CameraPosition target = _Positions.Find(position => position.Name == inName);
		if (target == null)
		{
			Debug.LogError("CameraTransitionManager: no position named " + inName);
			return;
		}
		TweenPosition tween = UITweener.Begin<TweenPosition>(gameObject, _TransitionDuration);
		// The tween moves localPosition, so stored positions are read relative to the parent.
		tween.from = transform.localPosition;
		tween.to = target.Position;
	}
}
