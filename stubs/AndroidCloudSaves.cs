// Stand-in for Android's sign-in and saved games, a service that is not rebuilt: sign-in succeeds,
// and the saved games are kept in memory.
using System;
using System.Collections.Generic;

public static class AndroidCloudSaves
{
	private static readonly Dictionary<string, KeyValuePair<string, string>> saves = new Dictionary<string, KeyValuePair<string, string>>();

	public static void SignIn(Action<bool> callback)
	{
		callback(true);
	}

	/// <summary>
	/// Gives the data saved under the name, or null when there is none.
	/// </summary>
	public static string Read(string name)
	{
		KeyValuePair<string, string> save;
		return saves.TryGetValue(name, out save) ? save.Key : null;
	}

	public static void Write(string name, string data, string description)
	{
		saves[name] = new KeyValuePair<string, string>(data, description);
	}

	public static void ShowSavedGames()
	{
		foreach (var save in saves)
			Console.WriteLine("Saved game {0}: {1}", save.Key, save.Value.Value);
	}
}
