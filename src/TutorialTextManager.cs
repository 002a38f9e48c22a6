using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial popups' texts by name, read from Resources/TutorialTextManager.
/// </summary>
public class TutorialTextManager : ScriptableObject
{
	[System.Serializable]
	public class TutorialPopup
	{
		public string Name;

		public PopupParams PopupParams;
	}

	[SerializeField]
	private List<TutorialPopup> _Popups = new List<TutorialPopup>();

	private static TutorialTextManager _Instance = null;

	public static TutorialTextManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = Resources.Load("TutorialTextManager", typeof(TutorialTextManager)) as TutorialTextManager;
			}
			return _Instance;
		}
	}

	public void EnsureLoaded()
	{
	}

	/// <summary>
	/// Null when no popup has that name.
	/// </summary>
	public PopupParams GetPopupParams(string inName)
	{
		TutorialPopup popup = _Popups.Find(entry => entry.Name == inName);
		return popup != null ? popup.PopupParams : null;
	}
}
