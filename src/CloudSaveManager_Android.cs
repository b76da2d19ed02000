using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the profile in Android's saved games under one key, and lets the player pick a side when
/// the cloud holds another profile than this device saved.
/// </summary>
public class CloudSaveManager_Android : CloudSaveManager
{
	private const string ProfileKey = "Profile";
	private string profile;
	private string deviceProfile;

	public override string Profile { get { return profile; } }

	public override void Initialise(CloudSaveManagerInstancer instancer)
	{
		CloudNotifications.OnKeyValueChangedEvent += OnKeyValueChanged;
		AndroidCloudSaves.SignIn(OnServiceReady);
	}

	private void OnKeyValueChanged(string key)
	{
		if (key == ProfileKey && OnCloudSaveChanged != null)
			OnCloudSaveChanged();
	}

	public override IEnumerator Load()
	{
		yield return new WaitUntil(() => { return Ready; });

		string cloudProfile = AndroidCloudSaves.Read(ProfileKey);
		if (deviceProfile != null && cloudProfile != deviceProfile)
		{
			// Let the player choose; a side with no profile shows as empty.
			CloudConflictResolutionPopup popup = CloudConflictResolutionPopup.Instance;
			yield return popup.ShowModalPopup(new CloudConflictResolutionPopup.Profile(deviceProfile, true),
				cloudProfile == null ? null : new CloudConflictResolutionPopup.Profile(cloudProfile, false));

			profile = popup.ChosenProfile == null ? null : popup.ChosenProfile.JSON;
			if (OnCloudConflictResolved != null)
				OnCloudConflictResolved(profile);
		}
		else if (cloudProfile != null)
		{
			profile = cloudProfile;
		}
	}

	public override void Save(string profile, Stats profileStats, string description)
	{
		AndroidCloudSaves.Write(ProfileKey, profile, description);
		this.profile = profile;
		deviceProfile = profile;
	}

	public override void ShowUI()
	{
		AndroidCloudSaves.ShowSavedGames();
	}
}
