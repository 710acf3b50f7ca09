/*
 * Category with string De and Eng values and a Guid id, bound by property name because it has no
 * JSON attributes.
 */
using System;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public class RAMCategory
	{
		public string De { get; set; }

		public string Eng { get; set; }
		public Guid Id { get; set; }
	}
}
