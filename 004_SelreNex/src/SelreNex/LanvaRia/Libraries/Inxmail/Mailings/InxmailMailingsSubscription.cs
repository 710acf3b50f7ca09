/*
 * Declares an internal class with no members, visible only inside this assembly.
 */
namespace SelreNex.LanvaRia.Libraries.Inxmail.Mailings
{
	class InxmailMailingsSubscription
	{
	}

	}
