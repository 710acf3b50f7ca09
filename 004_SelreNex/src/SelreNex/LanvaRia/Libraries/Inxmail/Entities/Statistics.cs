namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	// Inxmail statistics and reaction events that the requests only deserialise; no member of
	// them is read, so they carry no properties of their own.

	public class Statistics
	{
	}

	public class WebBeaconHits : Statistics
	{
	}

	public class ResponseStatistics
	{
	}

	public class SendingStatistics
	{
	}
}
