namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	/// <summary>
	/// Resource paths of the Inxmail REST API, relative to the account's base URL. The collection
	/// names double as the _embedded keys after the "inx:" prefix.
	/// </summary>
	public static class InxmailEndpoints
	{
		public const string regularMailing = "regular-mailings";
		public const string inxmailists = "lists";
		public const string attributes = "attributes";
		public const string clicks = "clicks";
		public const string opens = "web-beacon-hits";
		public const string bounces = "bounces";
		public const string sendings = "sendings";
		public const string subscriptions = "events/subscriptions";
		public const string unsubscriptions = "events/unsubscriptions";
		public const string recipientsImport = "imports/recipients";
		public const string importStatus = "imports/recipients";
		public const string trackngPermission = "tracking-permissions";
	}
}
