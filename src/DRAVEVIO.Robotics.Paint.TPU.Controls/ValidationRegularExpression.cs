using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// Validation entry that accepts a text matched by a regular expression.
	/// </summary>
	public class ValidationRegularExpression
	{
		private readonly Regex _regex;

		public ValidationRegularExpression(string pattern)
		{
			_regex = new Regex(pattern);
		}

		/// <summary>
		/// True when the expression matches the text.
		/// </summary>
		public bool Accepts(string text)
		{
			return _regex.IsMatch(text);
		}
	}
}
