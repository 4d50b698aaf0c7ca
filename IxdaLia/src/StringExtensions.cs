/// <summary>
/// Text helpers.
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// The text of this key in the current language; the key itself when there is none.
	/// </summary>
	public static string Localize(this string key)
	{
		if(string.IsNullOrEmpty(key))
			return key;
		Localization localization = Localization.instance;
		string text = localization != null ? localization.Get(key) : null;
		return string.IsNullOrEmpty(text) ? key : text;
	}
}
