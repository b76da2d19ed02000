/*
 * Parses Resources/Localization.json into a key-to-value table when awoken, then returns a key's
 * text, or the fallback when the key is absent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the texts of the table in Resources/Localization.json.
/// </summary>
public class LocalizationManager : SingletonInstance<LocalizationManager>
{
	private Dictionary<string, object> texts;

	protected override void Awake()
	{
		base.Awake();
		texts = MiniJsonEL.Json.Deserialize(Resources.Load<TextAsset>("Localization").text) as Dictionary<string, object>;
	}

	/// <summary>
	/// Needs Awake first, as texts is null until then.
	/// </summary>
	public string GetLocalizedText(string key, string fallback)
	{
		object text;
		return texts.TryGetValue(key, out text) ? (string)text : fallback;
	}
}
