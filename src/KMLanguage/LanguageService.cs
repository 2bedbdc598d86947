namespace KMLanguage
{
	/// <summary>
	/// Holds the language in use.
	/// </summary>
	public class LanguageService
	{
		private static LanguageService instance;

		public static LanguageService Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LanguageService();
				}
				return instance;
			}
		}

		public LanguageInfo Language { get; set; }
	}
}
