/*
 * Holds a link wrapper with a self href, plus an import request that pairs a recipient list id
 * with a file whose type field defaults to text/csv.
 */
namespace SelreNex.LanvaRia.Libraries.Raidmail
{
	public class SummaryLink
	{
        public Self self { get; set; }
	}

	public class RecipientImport
	{
		public int recipientlist_id { get; set; }
        public File file { get; set; }
	}

	public class File
	{
        public string content { get; set; }
        public string type = "text/csv";
	}

	public class Self
	{
		public string href { get; set; }
	}
}
