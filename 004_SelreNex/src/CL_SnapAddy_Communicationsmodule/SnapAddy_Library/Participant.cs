/*
 * Mutable data record for one participant: contact details, image references, export and check
 * flags, and string-id links to a questionnaire, a contact list and a parent participant. It has
 * no logic; every member is an auto-property, so reference-typed and collection members stay null
 * until something assigns them. Nullable value types mark fields that may be absent, while plain
 * bool and int fields read as false or 0 when never set.
 */
using System;
using System.Collections.Generic;

namespace CL_SnapAddy_Communicationsmodule.SnapAddy_Library
{
    public class Participant
    {
        public string Id { get; set; }
        /// <summary>
        /// Non-nullable, so a value never assigned reads as DateTime.MinValue rather than null;
        /// Updated behaves the same way.
        /// </summary>
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Organization { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string BcImage { get; set; }
        public string BcImageBackside { get; set; }
        public string BcImageLocal { get; set; }
        public string BcImageBacksideLocal { get; set; }
        /// <summary>
        /// Nullable, so it has three states: true, false, or null when never set. Contrast Checked
        /// below, which is a plain bool.
        /// </summary>
        public bool? BcChecked { get; set; }
        public string CreatedByUserId { get; set; }
        public string Drawing { get; set; }
        public string Image { get; set; }
        public string Note { get; set; }
        public string Gender { get; set; }
        public string Title { get; set; }
        public string Position { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Website { get; set; }
        public string Vat { get; set; }
        public string Street { get; set; }
        public string Street2 { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        public string PoBox { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Xing { get; set; }
        public string Linkedin { get; set; }
        public string Facebook { get; set; }
        public string Twitter { get; set; }
        public string Industry { get; set; }
        public string Revenue { get; set; }
        public string CompanySize { get; set; }
        /// <summary>
        /// Elements are typed as object, so readers must inspect or cast each item; the list itself
        /// is null until assigned.
        /// </summary>
        public List<object> Attachments { get; set; }
        public string Type { get; set; }
        public bool Fail { get; set; }
        /// <summary>
        /// Nullable, unlike Index and ChildIndex below, which read as 0 when never set and so
        /// cannot signal absence.
        /// </summary>
        public int? SequenceNumber { get; set; }
        public int? ListMemberOrdinal { get; set; }
        public string SnapaddyParserResponseText { get; set; }
        public string Orientation { get; set; }
        public bool FailInternet { get; set; }
        public bool QrScan { get; set; }
        /// <summary>
        /// Values are object, so each must be cast by the reader; Meta below has the same shape.
        /// </summary>
        public Dictionary<string, object> CustomFields { get; set; }
        public Dictionary<string, object> Meta { get; set; }
        public string CrmUserId { get; set; }
        public string CrmUsername { get; set; }
        public int Index { get; set; }
        public string QuestionnaireId { get; set; }
        public string ParentId { get; set; }
        public int ChildIndex { get; set; }
        public string ContactId { get; set; }
        public string ContactListId { get; set; }
        public string CreatedBy { get; set; }
        public bool Finished { get; set; }
        public bool ExportedToExcel { get; set; }
        public bool ExportedToPdf { get; set; }
        public bool ExportedToIntegration { get; set; }
        public string ExportErrorMessage { get; set; }
        public bool Checked { get; set; }
        public string CheckedBy { get; set; }
        /// <summary>
        /// Nullable timestamp kept beside the Checked flag and CheckedBy; nothing in this type
        /// keeps the three consistent with each other.
        /// </summary>
        public DateTime? CheckedAt { get; set; }
        public string ImageLocal { get; set; }
        public bool IsParentParticipant { get; set; }
        public bool IsDeprecatedTypeOfParticipant { get; set; }
        public int ChildrenSequenceNumberCounter { get; set; }
        public bool TakenInOfflineMode { get; set; }
        public bool MandatoryHardNotFilled { get; set; }
        public bool MandatorySoftNotFilled { get; set; }
        /// <summary>
        /// Typed as SettingsParticipant, so its Integrations dictionary is reachable without a
        /// cast, unlike Question.Settings.
        /// </summary>
        public SettingsParticipant Settings { get; set; }
        public string NotificationSendingStatus { get; set; }
    }
}
