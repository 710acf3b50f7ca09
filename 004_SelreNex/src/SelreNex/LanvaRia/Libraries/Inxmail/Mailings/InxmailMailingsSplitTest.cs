/*
 * Declares the public InxmailMailingsSplitTest type, which has no members.
 */
namespace SelreNex.LanvaRia.Libraries.Inxmail.Mailings
{
	public class InxmailMailingsSplitTest
	{
	}
}
