using System.Collections;
using UnityEngine;

/// <summary>
/// Marks an object that only belongs on one platform; on any other platform it is removed.
/// </summary>
public class PlatformSpecificComponent : MonoBehaviour
{
	public PlatformCheck.Platform Platform;

	public void Initialize()
	{
		PlatformCheck.Instance.CheckPlatform(gameObject, Platform);
	}

	/// <summary>
	/// The same check for an object shown later; it waits a frame so the removal is done.
	/// </summary>
	public IEnumerator Check()
	{
		PlatformCheck.Instance.CheckPlatform(gameObject, Platform);
		yield return null;
	}
}
