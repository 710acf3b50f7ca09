/*
 * Import status with non-nullable Created, Started and Finished times, each of which stays
 * DateTime.MinValue when its key is absent.
 */
using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Raidmail
{
	public class RapidmailImportResponse
	{
		public string Status { get; set; }
		public DateTime Created { get; set; }
		public DateTime Finished { get; set; }
		public DateTime Started { get; set; }
	}
}
