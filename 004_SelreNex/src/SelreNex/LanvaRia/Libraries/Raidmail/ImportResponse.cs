/*
 * Import job response whose lowercase property names match the JSON keys directly. ToJson renders
 * the object as indented JSON and is virtual so that subclasses can override it.
 */
using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Raidmail
{
	public class ImportResponse
	{
		public DateTime created { get; set; }
		public long? id { get; set; }
		public string started { get; set; }
		public string finished { get; set; }
		public string status { get; set; }
		public SummaryLink _links { get; set; }

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, Formatting.Indented);
		}
	}
}
