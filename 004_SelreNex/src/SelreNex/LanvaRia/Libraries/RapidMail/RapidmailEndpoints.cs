/*
 * Adds relative recipient list, import, mailing recipient and job paths as static strings on top
 * of the inherited Endpoints.
 */
namespace SelreNex.LanvaRia.Libraries.RapidMail
{
	public class RapidmailEndpoints: Endpoints
	{
		public RapidmailEndpoints() { }
		public static string recipientlists = "recipientlists";
		public static string recipientsImport = "recipients/import";
		public static string mailingrecipient = "mailingrecipients";
		public static string job = "jobs";

	}
}
