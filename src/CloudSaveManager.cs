using System;
using System.Collections;
using UnityEngine;

public class CloudSaveManager : SingletonInstance<CloudSaveManager>
{
	/// <summary>
	/// Snapshot of progress used to decide which of two saves is further ahead.
	/// </summary>
	public class Stats
	{
		public Stats(double earnings, double mutants, double humans, double sessionCash, int resets, int actions)
		{
			LifetimeEarnings = earnings;
			LifetimeMutants = mutants;
			CurrentHumans = humans;
			CurrentSessionCash = sessionCash;
			LifetimeResets = resets;
			SaveableActions = actions;
		}

		public double LifetimeEarnings { get; private set; }
		public double LifetimeMutants { get; private set; }
		public double CurrentHumans { get; private set; }
		public double CurrentSessionCash { get; private set; }
		public int LifetimeResets { get; private set; }
		public int SaveableActions { get; private set; }

		/// <summary>
		/// Lifetime mutants plus current humans; the first and strongest ordering key.
		/// </summary>
		private double TotalMutants { get { return LifetimeMutants + CurrentHumans; } }

		public override string ToString()
		{
			return string.Format("Earnings {0}|Mutants {1}|Humans {2}|Resets {3}|Cash {4}|Actions {5}",
				LifetimeEarnings, LifetimeMutants, CurrentHumans, LifetimeResets, CurrentSessionCash, SaveableActions);
		}

		/// <summary>
		/// Value equality goes through the == operator; GetHashCode uses the same six values, so equal
		/// stats hash equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Overriding due to inheriting from object
			if (obj is Stats)
				return (obj as Stats) == this;
			else
				return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(LifetimeEarnings, LifetimeMutants, CurrentHumans, LifetimeResets, CurrentSessionCash, SaveableActions);
		}

		public static bool operator ==(Stats a, Stats b)
		{
			// If both are null, or both are same instance, return true.
			// Cast to object so the null checks use reference comparison instead of calling this
			// operator recursively.
			if ((object)a == null && (object)b == null)
				return true;

			// If one is null, but not both, return false.
			if ((object)a == null || (object)b == null)
				return false;

			// Return true if the values match:
			return a.LifetimeEarnings == b.LifetimeEarnings &&
				a.LifetimeMutants == b.LifetimeMutants &&
				a.CurrentHumans == b.CurrentHumans &&
				a.LifetimeResets == b.LifetimeResets &&
				a.CurrentSessionCash == b.CurrentSessionCash &&
				a.SaveableActions == b.SaveableActions;
		}

		public static bool operator !=(Stats a, Stats b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Compares in order: total mutants, earnings, resets, humans, session cash, actions; a
		/// later key only decides when all earlier ones tie.
		/// </summary>
		public static bool operator >(Stats a, Stats b)
		{
			// If a has more mutants, it's definitely bigger
			if (a.TotalMutants > b.TotalMutants)
				return true;

			// If a has as many mutants, it could still be bigger, by having more earnings
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings > b.LifetimeEarnings)
				return true;

			// If a has as many mutants and earnings, it may still be bigger, by having more resets
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings == b.LifetimeEarnings
				&& a.LifetimeResets > b.LifetimeResets)
				return true;

			// If a has as many mutants, earnings, and resets, it may still be bigger, by having more humans
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings == b.LifetimeEarnings
				&& a.LifetimeResets == b.LifetimeResets
				&& a.CurrentHumans > b.CurrentHumans)
				return true;

			// If a has as many mutants, earnings, resets, and humans, it may still be bigger, by having more currency
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings == b.LifetimeEarnings
				&& a.LifetimeResets == b.LifetimeResets
				&& a.CurrentHumans == b.CurrentHumans
				&& a.CurrentSessionCash > b.CurrentSessionCash)
				return true;

			// If a has as many mutants, earnings, resets, humans, and currency, it may still be bigger, by having more actions
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings == b.LifetimeEarnings
				&& a.LifetimeResets == b.LifetimeResets
				&& a.CurrentHumans == b.CurrentHumans
				&& a.CurrentSessionCash == b.CurrentSessionCash
				&& a.SaveableActions > b.SaveableActions)
				return true;

			// Equal stats are not greater, so both > and < return false for them.
			return false;
		}

		/// <summary>
		/// Mirror of &gt; using the same key order, so for non-equal stats exactly one of the two
		/// holds.
		/// </summary>
		public static bool operator <(Stats a, Stats b)
		{
			// If a has less mutants, it's definitely less
			if (a.TotalMutants < b.TotalMutants)
				return true;

			// If a has as many mutants, it could still be less, by having less earnings
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings < b.LifetimeEarnings)
				return true;

			// If a has as many mutants and earnings, it may still be less, by having less resets
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings == b.LifetimeEarnings
				&& a.LifetimeResets < b.LifetimeResets)
				return true;

			// If a has as many mutants, earnings, and resets, it may still be less, by having less humans
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings == b.LifetimeEarnings
				&& a.LifetimeResets == b.LifetimeResets
				&& a.CurrentHumans < b.CurrentHumans)
				return true;

			// If a has as many mutants, earnings, resets, and humans, it may still be less, by having less currency
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings == b.LifetimeEarnings
				&& a.LifetimeResets == b.LifetimeResets
				&& a.CurrentHumans == b.CurrentHumans
				&& a.CurrentSessionCash < b.CurrentSessionCash)
				return true;

			// If a has as many mutants, earnings, resets, humans, and currency, it may still be less, by having less actions
			if (a.TotalMutants == b.TotalMutants && a.LifetimeEarnings == b.LifetimeEarnings
				&& a.LifetimeResets == b.LifetimeResets
				&& a.CurrentHumans == b.CurrentHumans
				&& a.CurrentSessionCash == b.CurrentSessionCash
				&& a.SaveableActions < b.SaveableActions)
				return true;

			return false;

		}
	}
	public Action OnCloudSaveChanged;
	public Action<string> OnCloudConflictResolved;

	#region Debug
	// Debug method.
	public static void LogCloudString(string tag)
	{
		Debug.Log(tag + ": " + Instance.Profile);
	}
	#endregion

	#region Implementation
	public bool Ready { get; private set; }
	public bool Destroyed { get; protected set; }
	/// <summary>
	/// Base version has no cloud profile; platform subclasses override this and the methods below.
	/// </summary>
	public virtual string Profile { get { return null; } }

	public virtual void Initialise(CloudSaveManagerInstancer instancer)
	{

	}

	public virtual IEnumerator Load()
	{
		yield return null;
	}

	public virtual void Save(string profile, Stats profileStats, string description)
	{

	}

	// All async loading calls back here.
	public void OnServiceReady(bool success)
	{
		Ready = true;
	}

	public virtual void ShowUI()
	{
	}
	#endregion
}
