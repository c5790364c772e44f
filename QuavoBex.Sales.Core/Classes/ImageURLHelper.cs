namespace QuavoBex.Sales.Core.Classes
{
	public class ImageURLHelper
	{
		/// <summary>
		/// Returns null for a null, empty or whitespace-only file name, so callers must handle a
		/// missing image address.
		/// </summary>
		public static string SetImageURL(string host, string fileName)
		{
			if (string.IsNullOrWhiteSpace(fileName))
			{
				return null;
			}

			// Both fixed prefixes are removed so the address is rebuilt against the given host
			// below; any other absolute address is returned as is.
			var newFileName = fileName.Replace("http://203.0.113.10:30400", "")
										.Replace("http://203.0.113.11:30400", "");

			if (!newFileName.ToLower().StartsWith("http"))
			{
				//file name doesn't contain the full path, inlcuding s3 domain (but maybe store first/upload path)
				newFileName = host + "/" + newFileName;
			}

			return newFileName;
		}
	}
}
