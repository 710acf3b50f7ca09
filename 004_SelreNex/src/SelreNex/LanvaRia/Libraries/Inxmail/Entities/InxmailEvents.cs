namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	// Inxmail resources that the requests only deserialise; no member of them is read, so they
	// carry no properties of their own.

	public class InxmailSubscriptions
	{
	}

	public class InxmailUnsubsciptions
	{
	}

	public class Sendings
	{
	}

	public class SendingProtocol
	{
	}

	public class InxmailMailingLinks
	{
	}

	public class TrackingPermission
	{
	}

	public class InxmailImportResponse : ImportResponse
	{
	}

	/// <summary>
	/// The rendered content of a mailing.
	/// </summary>
	public class MailingContent
	{
	}
}
