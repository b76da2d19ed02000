using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ensures the player can resolve a conflict and know which profile is being used before the game ends up confused
/// </summary>
public class CloudConflictResolutionPopup : SingletonInstance<CloudConflictResolutionPopup>
{
	/// <summary>
	/// Holds the UI text fields for one side of the conflict and remembers which profile they
	/// currently show.
	/// </summary>
	[Serializable]
	public class ProfileUI
	{
		public Text SoftCurrencyText;
		public Text PremiumCurrencyText;
		public Text MutantText;
		public Text LastSavedAtText;
		public Profile Profile { get; private set; }

		/// <summary>
		/// A null profile shows zeros and a dash and leaves Profile null, so choosing that side
		/// yields a null ChosenProfile.
		/// </summary>
		public void Set(Profile profile)
		{
			if (profile == null)
			{
				// No profile found.
				SoftCurrencyText.text = "0";
				PremiumCurrencyText.text = "0";
				MutantText.text = "0";
				LastSavedAtText.text = "-";
			}
			else
			{
				// Set the values.
				ClickerHelpers.PrettyPrintDoubleWithLabelStrippingZeros(profile.LifetimeEarnings, SoftCurrencyText,
					2);
				PremiumCurrencyText.SetText(profile.Gold.ToString("N0"));

                ClickerHelpers.PrettyPrintDoubleWithLabelStrippingZeros(profile.LifetimeMutants, MutantText);

				// Builds a localization key from the month number, falling back to the plain
				// number if no text is found.
				string monthKey = string.Format("Month{0}_Short", profile.LastSavedAt.Month);
				string localizedMonth = LocalizationManager.Instance.GetLocalizedText(monthKey, profile.LastSavedAt.Month.ToString());
				// Shows time first, then day, month and year, such as "14:05:09 3 Mar 2021" for an
				// English month key.
				string time = profile.LastSavedAt.ToString("HH:mm:ss");
				string date = string.Format("{0} {1} {2}", profile.LastSavedAt.Day,
					localizedMonth, profile.LastSavedAt.Year);
				LastSavedAtText.text = time + " " + date;
			}

			// Set the profile.
			Profile = profile;
		}
	}

	/// <summary>
	/// Summary of a saved game read from its JSON; fields stay at defaults unless every required
	/// key is present.
	/// </summary>
	public class Profile
	{
		public string JSON { get; private set; }
		public double LifetimeEarnings { get; private set; }
		public double LifetimeMutants { get; private set; }
		public double Gold { get; private set; }
		public DateTime LastSavedAt { get; private set; }
		public bool IsLocal { get; private set; }
		/// <summary>
		/// A profile is valid only when all four keys were found, because JSON is assigned only in
		/// that case.
		/// </summary>
		public bool IsValid => !string.IsNullOrEmpty(JSON);

		public Profile(string json, bool local)
		{
			IsLocal = local;
			// Handle false json.
			if (!string.IsNullOrEmpty(json))
			{
				// Generate the data.
				double lifetimeEarnings = 0;
				double lifetimeInvestors = 0;
				double gold = 0;
				// Placeholder used only if the TimeStamp key is missing, in which case the profile
				// is left invalid anyway.
				DateTime lastSavedAt = DateTime.Now;

				// Test for all required values.
				int testedKeys = 0;
				// Other JSON shapes, or text that is not JSON, give an empty dictionary here, so the
				// profile stays invalid.
				var jsonVars = MiniJsonEL.Json.Deserialize(json) as Dictionary<string, object> ?? new Dictionary<string, object>();

				object jsonObj;
				if (jsonVars.TryGetValue("LifeTimeEarnings", out jsonObj))
				{
					// Read the double.
					lifetimeEarnings = JSONTools.ReadDouble(jsonObj);
					testedKeys++;
				}
				if (jsonVars.TryGetValue("CurrentGoldTotal", out jsonObj))
				{
					// Read the double.
					gold = JSONTools.ReadDouble(jsonObj);
					testedKeys++;
				}
				if (jsonVars.TryGetValue("InvestorData", out jsonObj))
				{
					// Get investor data sub dictionary.
					var investorData = jsonObj as Dictionary<string, object>;
					// InvestorData that is not an object counts as missing; the nested key is counted
					// as one of the four required values.
					if (investorData != null && investorData.TryGetValue("LifeTimeInvestorsEarned", out jsonObj))
					{
						// Read the double.
						lifetimeInvestors = JSONTools.ReadDouble(jsonObj);
						testedKeys++;
					}
				}
				if (jsonVars.TryGetValue("TimeStamp", out jsonObj))
				{
					string timestamp = Convert.ToString(jsonObj);
					// Convert to date time
					lastSavedAt = Convert.ToDateTime(timestamp);
					testedKeys++;
				}

				// Check all parameters were loaded.
				if (testedKeys == 4)
				{
					// Set all variables.
					LifetimeEarnings = lifetimeEarnings;
					LifetimeMutants = lifetimeInvestors;
					Gold = gold;
					JSON = json;
					LastSavedAt = lastSavedAt;
				}
			}
		}
	}

	public Profile ChosenProfile { get; private set; }
	private bool Closed { get; set; }

	public Popup Popup;
	public ProfileUI LocalProfile;
	public ProfileUI ServerProfile;

	protected override void Awake()
	{
		// Call base function.
		base.Awake();

		// Wait for exit animation.
		Popup.OnExitAnimationStart += OnExitAnimationStart;
	}

	/// <summary>
	/// Shows the modal popup.
	/// </summary>
	/// <returns>The modal popup.</returns>
	public IEnumerator ShowModalPopup(Profile local, Profile server)
	{
		// Reset closed.
		Closed = false;
		// Cleared so an earlier choice cannot be read if this popup closes without a button press.
		ChosenProfile = null;

		// Set the profiles.
		LocalProfile.Set(local);
		ServerProfile.Set(server);

		// Open popup.
		Popup.OpenPopup();

		// Wait until closed.
		yield return new WaitUntil(() => { return Closed; });
	}

	/// <summary>
	/// Called from the UI when we choose local.
	/// </summary>
	public void ChooseLocal()
	{
		ChosenProfile = LocalProfile.Profile;
		Popup.ClosePopup();
	}

	/// <summary>
	/// Called from the UI when we choose server.
	/// </summary>
	public void ChooseServer()
	{
		ChosenProfile = ServerProfile.Profile;
		Popup.ClosePopup();
	}

	/// <summary>
	/// Marks the popup closed, which releases the coroutine waiting in ShowModalPopup.
	/// </summary>
	void OnExitAnimationStart()
	{
		Closed = true;
	}
}
