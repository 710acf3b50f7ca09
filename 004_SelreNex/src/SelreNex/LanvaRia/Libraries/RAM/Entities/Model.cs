/*
 * Model record read from JSON. It nests a full Brand object and carries a source string, nullable
 * first and last years, and created, updated and deleted timestamps.
 */
using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public class Model
	{
		[JsonProperty("id")]
		public Guid Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("brand")]
		public Brand Brand { get; set; }

		[JsonProperty("source")]
		public string Source { get; set; }

		[JsonProperty("firstYear")]
		public int? FirstYear { get; set; }

		[JsonProperty("lastYear")]
		public int? LastYear { get; set; }

		/// <summary>
		/// All three timestamps are nullable, so a missing key or a JSON null leaves null instead
		/// of DateTime.MinValue.
		/// </summary>
		[JsonProperty("createdAt")]
		public DateTime? CreatedAt { get; set; }

		[JsonProperty("updatedAt")]
		public DateTime? UpdatedAt { get; set; }

		[JsonProperty("deletedAt")]
		public DateTime? DeletedAt { get; set; }
	}
}
