/*
 * Checks with xUnit how Stats order and compare, how a conflict profile reads a save's JSON, what
 * the conflict popup shows and hands back, and how the Android manager loads from the in-memory
 * saved games. Scene tests rebuild the objects through Program.BuildScene and step Load through
 * Program.Run, which presses the chosen button once the panel opens. The saved games and every
 * handler added to the notification event outlive each test, so a test writes the Profile key
 * itself before relying on it.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// The tests share static state: the singletons' Instance and CloudNotifications' event.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CloudSaveTests
{
	private const string LocalJson = "{\"LifeTimeEarnings\": 1534000, \"CurrentGoldTotal\": 1234, " +
		"\"InvestorData\": {\"LifeTimeInvestorsEarned\": 2345678901}, \"TimeStamp\": \"2021-03-03 14:05:09\"}";
	private const string ServerJson = "{\"LifeTimeEarnings\": 98.765, \"CurrentGoldTotal\": 5, " +
		"\"InvestorData\": {\"LifeTimeInvestorsEarned\": 2000000}, \"TimeStamp\": \"2022-11-20 08:30:00\"}";

	[Fact]
	public void StatsOrderByTheirKeysInTurn()
	{
		// Each is ahead of the one before by one key, the earlier keys tying.
		CloudSaveManager.Stats[] ascending =
		{
			new CloudSaveManager.Stats(9, 1, 0, 9, 9, 9),
			new CloudSaveManager.Stats(1, 2, 0, 0, 0, 0), // total mutants
			new CloudSaveManager.Stats(2, 1, 1, 0, 0, 0), // earnings
			new CloudSaveManager.Stats(2, 2, 0, 0, 1, 0), // resets
			new CloudSaveManager.Stats(2, 1, 1, 0, 1, 0), // humans
			new CloudSaveManager.Stats(2, 1, 1, 1, 1, 0), // session cash
			new CloudSaveManager.Stats(2, 1, 1, 1, 1, 1), // actions
		};
		// Each adjacent pair is checked with both operators in both directions and with !=, so <
		// and > must mirror each other.
		for (int i = 1; i < ascending.Length; i++)
		{
			Assert.True(ascending[i] > ascending[i - 1] && ascending[i - 1] < ascending[i], "step " + i);
			Assert.False(ascending[i] < ascending[i - 1] || ascending[i - 1] > ascending[i], "step " + i);
			Assert.True(ascending[i] != ascending[i - 1]);
		}

		// Equal fields must give ==, Equals and a matching hash code; the HashSet lookup fails
		// without the last.
		var stats = new CloudSaveManager.Stats(2, 1, 1, 1, 1, 1);
		Assert.False(stats > ascending[6] || stats < ascending[6]);
		Assert.True(stats == ascending[6] && stats.Equals(ascending[6]));
		Assert.Contains(stats, new System.Collections.Generic.HashSet<CloudSaveManager.Stats> { ascending[6] });
		Assert.Equal("Earnings 2|Mutants 1|Humans 1|Resets 1|Cash 1|Actions 1", stats.ToString());
	}

	[Fact]
	public void ProfileReadsTheFourKeysOfASave()
	{
		var profile = new CloudConflictResolutionPopup.Profile(LocalJson, true);

		Assert.True(profile.IsValid && profile.IsLocal);
		Assert.Equal(LocalJson, profile.JSON);
		Assert.Equal(1534000, profile.LifetimeEarnings);
		Assert.Equal(1234, profile.Gold);
		// 2345678901 is above Int32.MaxValue, so this checks that the mutant count keeps a value
		// past the int range.
		Assert.Equal(2345678901, profile.LifetimeMutants);
		Assert.Equal(new System.DateTime(2021, 3, 3, 14, 5, 9), profile.LastSavedAt);
	}

	/// <summary>
	/// Rows in turn: empty text, JSON cut off mid-key, InvestorData not an object, then
	/// LifeTimeEarnings, CurrentGoldTotal, the inner LifeTimeInvestorsEarned and TimeStamp each
	/// missing.
	/// </summary>
	[Theory]
	[InlineData("")]
	[InlineData("{\"LifeTimeEarnings\": 1, \"CurrentGoldTotal\": 1, \"InvestorData\": {\"LifeTimeInvestorsEarn")]
	[InlineData("{\"LifeTimeEarnings\": 1, \"CurrentGoldTotal\": 1, \"InvestorData\": 1, \"TimeStamp\": \"2021-03-03\"}")]
	[InlineData("{\"CurrentGoldTotal\": 1, \"InvestorData\": {\"LifeTimeInvestorsEarned\": 1}, \"TimeStamp\": \"2021-03-03\"}")]
	[InlineData("{\"LifeTimeEarnings\": 1, \"InvestorData\": {\"LifeTimeInvestorsEarned\": 1}, \"TimeStamp\": \"2021-03-03\"}")]
	[InlineData("{\"LifeTimeEarnings\": 1, \"CurrentGoldTotal\": 1, \"InvestorData\": {}, \"TimeStamp\": \"2021-03-03\"}")]
	[InlineData("{\"LifeTimeEarnings\": 1, \"CurrentGoldTotal\": 1, \"InvestorData\": {\"LifeTimeInvestorsEarned\": 1}}")]
	public void ProfileOfAnIncompleteSaveIsInvalid(string json)
	{
		var profile = new CloudConflictResolutionPopup.Profile(json, false);

		Assert.False(profile.IsValid);
		Assert.Equal(0, profile.LifetimeEarnings + profile.Gold + profile.LifetimeMutants);
		Assert.Equal(default(System.DateTime), profile.LastSavedAt);
	}

	[Fact]
	public void ConflictPopupShowsBothSidesAndGivesThePlayersChoice()
	{
		Program.BuildScene();
		CloudConflictResolutionPopup popup = CloudConflictResolutionPopup.Instance;
		var local = new CloudConflictResolutionPopup.Profile(LocalJson, true);
		var server = new CloudConflictResolutionPopup.Profile(ServerJson, false);

		IEnumerator routine = popup.ShowModalPopup(local, server);
		Assert.True(routine.MoveNext());
		Assert.True(popup.Popup.gameObject.activeSelf);
		// Expectations assume ',' grouping and '.' decimals in the current culture. 2345678901 is
		// at least 1000^3 and below 1000^4, so it is divided by 1000^3 to 2.3457 and shown to
		// three places with the Billion label.
		Assert.Equal(new[] { "1.53 Million", "1,234", "2.346 Billion", "14:05:09 3 Mar 2021" }, Texts(popup.LocalProfile));
		Assert.Equal(new[] { "98.77", "5", "2 Million", "08:30:00 20 Nov 2022" }, Texts(popup.ServerProfile));
		var wait = (IEnumerator)routine.Current;
		// The wait stays pending until a button is pressed; afterwards it and the outer routine
		// both finish.
		Assert.True(wait.MoveNext());
		popup.ChooseServer();
		Assert.Same(server, popup.ChosenProfile);
		Assert.False(popup.Popup.gameObject.activeSelf);
		Assert.False(wait.MoveNext() || routine.MoveNext());

		// With no local profile its side shows zeros and '-' for the date, and choosing it gives
		// null.
		routine = popup.ShowModalPopup(null, server);
		routine.MoveNext();
		Assert.Equal(new[] { "0", "0", "0", "-" }, Texts(popup.LocalProfile));
		popup.ChooseLocal();
		Assert.Null(popup.ChosenProfile);
	}

	private static string[] Texts(CloudConflictResolutionPopup.ProfileUI profile)
	{
		return new[] { profile.SoftCurrencyText.text, profile.PremiumCurrencyText.text, profile.MutantText.text,
			profile.LastSavedAtText.text };
	}

	[Fact]
	public void KeyValueChangesReachTheListeners()
	{
		string changed = null;
		CloudNotifications.OnKeyValueChangedEvent += key => { changed = key; };

		new GameObject("CloudNotifications").AddComponent<CloudNotifications>().OnKeyValueChanged("Profile");

		Assert.Equal("Profile", changed);
	}

	[Fact]
	public void InstancerStartsAReadyAndroidManager()
	{
		// The stub's SignIn calls back with true before returning, so Ready is checked without
		// stepping any frames.
		CloudSaveManager manager = Program.BuildScene();

		Assert.IsType<CloudSaveManager_Android>(manager);
		Assert.Same(manager, CloudSaveManager.Instance);
		Assert.True(manager.Ready);
	}

	[Fact]
	public void LoadLetsThePlayerPickWhenTheCloudHoldsAnotherProfile()
	{
		CloudSaveManager manager = Program.BuildScene();
		string resolved = null;
		manager.OnCloudConflictResolved += json => { resolved = json; };
		// Save records LocalJson as this device's copy; the Write then puts ServerJson in the
		// cloud, so Load finds them different, opens the popup, and picking local makes LocalJson
		// both the profile and the resolved value.
		manager.Save(LocalJson, null, "This device");
		AndroidCloudSaves.Write("Profile", ServerJson, "Another device");

		Assert.True(Program.Run(manager.Load(), "local"));
		Assert.Equal(LocalJson, manager.Profile);
		Assert.Equal(LocalJson, resolved);
	}

	[Fact]
	public void LoadOpensNoPopupWhenTheCloudHoldsThisDevicesProfile()
	{
		CloudSaveManager manager = Program.BuildScene();
		// Save writes LocalJson to the cloud too, replacing what earlier tests left, so Load finds
		// both copies equal and takes the cloud copy without a popup.
		manager.Save(LocalJson, null, "This device");

		Assert.False(Program.Run(manager.Load(), "server"));
		Assert.Equal(LocalJson, manager.Profile);
	}

	[Fact]
	public void AChangeOfTheProfileKeyReachesOnCloudSaveChanged()
	{
		CloudSaveManager manager = Program.BuildScene();
		bool changed = false;
		manager.OnCloudSaveChanged += () => { changed = true; };

		// The Android manager's Initialise subscribes to this static event, and "Profile" is its
		// key, so OnCloudSaveChanged fires.
		new GameObject("CloudNotifications").AddComponent<CloudNotifications>().OnKeyValueChanged("Profile");

		Assert.True(changed);
	}
}
