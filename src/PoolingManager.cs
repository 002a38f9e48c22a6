using UnityEngine;

/// <summary>
/// Holder of object pools, kept across scenes; nothing in these scripts is pooled.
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
