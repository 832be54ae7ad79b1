using System.Globalization;

namespace DRAVEVIO.Robotics.Paint.Convert
{
	/// <summary>
	/// Conversions independent of the machine's culture.
	/// </summary>
	public static class Convert
	{
		/// <summary>
		/// Parses a number written with the invariant culture.
		/// </summary>
		public static double ToDouble(string value)
		{
			return double.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
