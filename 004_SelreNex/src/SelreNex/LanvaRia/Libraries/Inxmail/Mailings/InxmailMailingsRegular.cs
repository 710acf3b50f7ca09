/*
 * Regular mailing record. It extends InxmailMailingsTypes with the editor content type, schedule
 * date, target group combination, content and the _embedded block from JSON.
 */
using System;
using Newtonsoft.Json;
using SelreNex.LanvaRia.Libraries.Inxmail.Entities;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Mailings
{


	public class InxmailMailingsRegular : InxmailMailingsTypes
	{
		[JsonProperty("editorContentType")]
		public string EditorContentType { get; set; }

		[JsonProperty("scheduleDate")]
		public DateTime? ScheduleDate { get; set; }

		[JsonProperty("targetGroupConfigurationCombination")]
		public string TargetGroupConfigurationCombination { get; set; }

		/// <summary>
		/// This property has no JsonProperty attribute, so Newtonsoft.Json binds it by its own
		/// name, Content.
		/// </summary>
		public MailingContent Content { get; set; }
		
		[JsonProperty("_embedded")]
		public Embedded Embedded { get; set; }
	}
}
