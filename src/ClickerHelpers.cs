using System;
using System.Globalization;
using UnityEngine.UI;

public static class ClickerHelpers
{
	private static readonly string[] Labels = { "Million", "Billion", "Trillion", "Quadrillion", "Quintillion",
		"Sextillion", "Septillion", "Octillion", "Nonillion", "Decillion" };

	/// <summary>
	/// Writes the value with up to the given decimal places and no trailing zeros; from a million up it
	/// is scaled to the largest label that fits, such as "1.53 Million".
	/// </summary>
	public static void PrettyPrintDoubleWithLabelStrippingZeros(double value, Text text, int decimals = 3)
	{
		int label = -1;
		double scaled = value;
		while (label + 1 < Labels.Length && value >= Math.Pow(1000, label + 3))
			scaled = value / Math.Pow(1000, ++label + 2);

		string number = scaled.ToString("N" + decimals);
		string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		if (number.Contains(separator))
			number = number.TrimEnd('0').TrimEnd(separator.ToCharArray());

		text.SetText(label < 0 ? number : number + " " + Labels[label]);
	}

	public static void SetText(this Text text, string value)
	{
		text.text = value;
	}
}
