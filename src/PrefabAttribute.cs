using System;

/// <summary>
/// Names the prefab a Singleton is made from and whether it is kept across scene loads.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PrefabAttribute : Attribute
{
	public string Name { get; private set; }
	public bool Persistent { get; private set; }

	public PrefabAttribute(string name, bool persistent)
	{
		Name = name;
		Persistent = persistent;
	}
}
