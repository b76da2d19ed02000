// Does the host's part that Unity plays in the game: builds the objects a scene holds, runs Load()
// frame by frame and presses the popup's button.
// Usage: dotnet run --project example -- LOCAL.json SERVER.json local|server
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		CloudNotifications notifications = new GameObject("CloudNotifications").AddComponent<CloudNotifications>();
		CloudSaveManager manager = BuildScene();
		Console.WriteLine("Ready: " + manager.Ready);
		manager.OnCloudSaveChanged += () => { Console.WriteLine("OnCloudSaveChanged"); };
		manager.OnCloudConflictResolved += json => { Console.WriteLine("OnCloudConflictResolved: " + json); };

		manager.Save(File.ReadAllText(args[0]), null, "This device");
		// Another device saves, and the native plugin tells of the change.
		AndroidCloudSaves.Write("Profile", File.ReadAllText(args[1]), "Another device");
		notifications.OnKeyValueChanged("Profile");

		Run(manager.Load(), args[2]);
		manager.ShowUI();
		CloudSaveManager.LogCloudString("Cloud");
		Console.WriteLine("Profile: " + manager.Profile);
	}

	/// <summary>
	/// Builds the localization, the conflict popup with its hidden panel, and the instancer that
	/// starts the cloud save manager.
	/// </summary>
	public static CloudSaveManager BuildScene()
	{
		new GameObject("LocalizationManager").AddComponent<LocalizationManager>();

		GameObject popupObject = new GameObject("CloudConflictResolutionPopup");
		popupObject.SetActive(false);
		CloudConflictResolutionPopup popup = popupObject.AddComponent<CloudConflictResolutionPopup>();
		GameObject panel = new GameObject("Panel");
		panel.SetActive(false);
		popup.Popup = panel.AddComponent<Popup>();
		popup.LocalProfile = NewProfileUI();
		popup.ServerProfile = NewProfileUI();
		popupObject.SetActive(true);

		new GameObject("CloudSaveManager").AddComponent<CloudSaveManagerInstancer>();
		return CloudSaveManager.Instance;
	}

	private static CloudConflictResolutionPopup.ProfileUI NewProfileUI()
	{
		return new CloudConflictResolutionPopup.ProfileUI { SoftCurrencyText = new Text(), PremiumCurrencyText = new Text(),
			MutantText = new Text(), LastSavedAtText = new Text() };
	}

	/// <summary>
	/// Steps the coroutine and those it yields, one frame each, as Unity does; when the popup opens,
	/// prints both sides and presses the chosen button. Tells whether the popup opened.
	/// </summary>
	public static bool Run(IEnumerator routine, string choice)
	{
		CloudConflictResolutionPopup popup = CloudConflictResolutionPopup.Instance;
		bool opened = false;
		var routines = new Stack<IEnumerator>();
		routines.Push(routine);
		while (routines.Count > 0)
		{
			if (popup.Popup.gameObject.activeSelf)
			{
				opened = true;
				Print("Local", popup.LocalProfile);
				Print("Server", popup.ServerProfile);
				if (choice == "server")
					popup.ChooseServer();
				else
					popup.ChooseLocal();
			}

			IEnumerator current = routines.Peek();
			if (!current.MoveNext())
				routines.Pop();
			else if (current.Current is IEnumerator)
				routines.Push((IEnumerator)current.Current);
		}
		return opened;
	}

	private static void Print(string side, CloudConflictResolutionPopup.ProfileUI profile)
	{
		Console.WriteLine("{0}: earnings {1} | gold {2} | mutants {3} | saved {4}", side, profile.SoftCurrencyText.text,
			profile.PremiumCurrencyText.text, profile.MutantText.text, profile.LastSavedAtText.text);
	}
}
