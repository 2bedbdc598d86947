namespace KMLanguage
{
	/// <summary>
	/// A language, known by its name, e.g. "English".
	/// </summary>
	public class LanguageInfo
	{
		public string name;

		public LanguageInfo(string language_name)
		{
			name = language_name;
		}
	}
}
