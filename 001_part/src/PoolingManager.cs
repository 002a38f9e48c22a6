using UnityEngine;

/// <summary>
/// Holder of the object pools; created once and kept across scenes.
/// </summary>
public class PoolingManager : MonoBehaviour
{
	private static PoolingManager _Instance;

	public static PoolingManager Instance
	{
		get
		{
			if (!_Instance)
			{
				GameObject poolObject = new GameObject("PoolingManager");
				DontDestroyOnLoad(poolObject);
				_Instance = poolObject.AddComponent<PoolingManager>();
			}
			return _Instance;
		}
	}

	public void EnsuredLoaded()
	{
	}
}
