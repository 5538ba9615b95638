namespace ExtensionMethods
{
	/// <summary>
	/// Home of the project's extension methods; DataManager opens this namespace.
	/// </summary>
	public static class Extensions
	{
	}
}
