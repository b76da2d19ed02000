using System;

public static class JSONTools
{
	/// <summary>
	/// Reads a MiniJSON number, a long or a double, as a double.
	/// </summary>
	public static double ReadDouble(object value)
	{
		return Convert.ToDouble(value);
	}
}
