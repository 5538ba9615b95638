using System;

/// <summary>
/// Names the prefab a Singleton is made from and whether it is kept across scene loads. Nothing
/// reads it back.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PrefabAttribute : Attribute
{
	public PrefabAttribute(string name, bool persistent)
	{
	}
}
