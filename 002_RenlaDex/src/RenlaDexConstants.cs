namespace RenlaDex
{
	static class RenlaDexConstants
	{
		/// <summary>
		/// Buffer size for an upload string, as CyviRel's configuration forms use.
		/// </summary>
		public const int UPLOAD_STRING_SIZE = 2500;
	}
}
