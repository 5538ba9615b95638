using UnityEngine;

/// <summary>
/// Base of a component that exists once. Instance is the one found in the loaded scenes; the
/// subclass keeps itself across scene loads.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				T[] found = FindObjectsOfType<T>();
				_instance = found.Length > 0 ? found[0] : null;
			}
			return _instance;
		}
	}
}
