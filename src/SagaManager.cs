/*
 * Loads the level list asset on first use and starts a named saga level by handing the name to the
 * level starter.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saga's levels in order, from Resources/SagaManager.
/// </summary>
public class SagaManager : ScriptableObject
{
	private static SagaManager _Instance;

	public static SagaManager Instance
	{
		get
		{
			// A failed load leaves null here, so every later access loads again.
			if (_Instance == null)
			{
				_Instance = Resources.Load("SagaManager", typeof(SagaManager)) as SagaManager;
			}
			return _Instance;
		}
	}

	public List<string> SagaLevels = new List<string>();

	public void StartSagaLevel(string inLevelName)
	{
		StartLevelManager.Instance.StartGame(inLevelName);
	}
}
