/*
 * RapidMail recipient models. RecipientAttributes holds 27 profile strings: names, gender, title,
 * zip, birthdate, mailtype, extra1 to extra10 and extrabig1 to extrabig10. Recipient adds email,
 * foreign_id and activated. RecipientReceive, RecipientPost and RecipientStats each derive from
 * Recipient and add their own fields. The constructors copy values field by field between these
 * shapes, so a new profile field must be added to each copy constructor too.
 */
using SelreNex.LanvaRia.Libraries.RAM.Entities;
using Newtonsoft.Json;
using System;

namespace LanvaRia.Libraries.RapidMail
{
    public class RecipientAttributes 
    {

        /// <summary>
        /// These attributes repeat the property names, so they change nothing; the other fields
        /// also serialize under their own names.
        /// </summary>
        [JsonProperty("firstname")]
        public string firstname { get; set; }

        [JsonProperty("lastname")]
        public string lastname { get; set; }
        public string gender { get; set; }
        public string title { get; set; }
        public string zip { get; set; }
        public string birthdate { get; set; }
        public string mailtype { get; set; }
        public string extra1 { get; set; }
        public string extra2 { get; set; }
        public string extra3 { get; set; }
        public string extra4 { get; set; }
        public string extra5 { get; set; }
        public string extra6 { get; set; }
        public string extra7 { get; set; }
        public string extra8 { get; set; }
        public string extra9 { get; set; }
        public string extra10 { get; set; }
        public string extrabig1 { get; set; }
        public string extrabig2 { get; set; }
        public string extrabig3 { get; set; }
        public string extrabig4 { get; set; }
        public string extrabig5 { get; set; }
        public string extrabig6 { get; set; }
        public string extrabig7 { get; set; }
        public string extrabig8 { get; set; }
        public string extrabig9 { get; set; }
        public string extrabig10 { get; set; }

        public RecipientAttributes()
        {

        }

        /// <summary>
        /// Copies all 27 attribute strings; email, foreign_id and activated belong to Recipient and
        /// are not set. A null argument throws NullReferenceException.
        /// </summary>
        public RecipientAttributes(Recipient recipient)
        {
            firstname = recipient.firstname;
            lastname = recipient.lastname;
            gender = recipient.gender;
            title = recipient.title;
            zip = recipient.zip;
            birthdate = recipient.birthdate;
            mailtype = recipient.mailtype;
            extra1 = recipient.extra1;
            extra2 = recipient.extra2;
            extra3 = recipient.extra3;
            extra4 = recipient.extra4;
            extra5 = recipient.extra5;
            extra6 = recipient.extra6;
            extra7 = recipient.extra7;
            extra8 = recipient.extra8;
            extra9 = recipient.extra9;
            extra10 = recipient.extra10;
            extrabig1 = recipient.extrabig1;
            extrabig2 = recipient.extrabig2;
            extrabig3 = recipient.extrabig3;
            extrabig4 = recipient.extrabig4;
            extrabig5 = recipient.extrabig5;
            extrabig6 = recipient.extrabig6;
            extrabig7 = recipient.extrabig7;
            extrabig8 = recipient.extrabig8;
            extrabig9 = recipient.extrabig9;
            extrabig10 = recipient.extrabig10;
        }

        /// <summary>
        /// RecipientReceive derives from Recipient, so for a RecipientReceive argument overload
        /// resolution picks this more specific constructor over the Recipient one.
        /// </summary>
        public RecipientAttributes(RecipientReceive recipient)
        {
            firstname = recipient.firstname;
            lastname = recipient.lastname;
            gender = recipient.gender;
            title = recipient.title;
            zip = recipient.zip;
            birthdate = recipient.birthdate;
            mailtype = recipient.mailtype;
            extra1 = recipient.extra1;
            extra2 = recipient.extra2;
            extra3 = recipient.extra3;
            extra4 = recipient.extra4;
            extra5 = recipient.extra5;
            extra6 = recipient.extra6;
            extra7 = recipient.extra7;
            extra8 = recipient.extra8;
            extra9 = recipient.extra9;
            extra10 = recipient.extra10;
            extrabig1 = recipient.extrabig1;
            extrabig2 = recipient.extrabig2;
            extrabig3 = recipient.extrabig3;
            extrabig4 = recipient.extrabig4;
            extrabig5 = recipient.extrabig5;
            extrabig6 = recipient.extrabig6;
            extrabig7 = recipient.extrabig7;
            extrabig8 = recipient.extrabig8;
            extrabig9 = recipient.extrabig9;
            extrabig10 = recipient.extrabig10;
        }
    }

    /// <summary>
    /// Adds the identity fields to the profile attributes; base RecipientAttributes constructors
    /// are not chained, so each constructor here sets everything itself.
    /// </summary>
    public class Recipient : RecipientAttributes
    {
        public string email { get; set; }

        public string foreign_id { get; set; }

        /// <summary>
        /// Non-nullable, so a recipient never given a date holds DateTime.MinValue.
        /// </summary>
        public DateTime activated { get; set; }

        public Recipient()
        {

        }
        
        /// <summary>
        /// Leaves every profile field null and activated at DateTime.MinValue.
        /// </summary>
        public Recipient(string email)
        {
            this.email = email;
        }

        /// <summary>
        /// Sets email, foreign_id, activated and all 27 attribute fields from positional arguments.
        /// Adjacent parameters share the string type, so argument order must match the signature
        /// exactly.
        /// </summary>
        public Recipient(string email,string firstname,string lastname,string gender,string title,string zip,string birthdate,string foreign_id,string mailtype,string extra1,string extra2,string extra3,string extra4,string extra5,string extra6,string extra7,string extra8,string extra9,string extra10,string extrabig1,string extrabig2,string extrabig3,string extrabig4,string extrabig5,string extrabig6,string extrabig7,string extrabig8,string extrabig9,string extrabig10,string created_ip,string created_host,DateTime activated )
        {
            this.email = email;
            this.firstname = firstname;
            this.lastname = lastname;
            this.gender = gender;
            this.title = title;
            this.zip = zip;
            this.birthdate = birthdate;
            this.foreign_id = foreign_id;
            this.mailtype = mailtype;
            this.extra1 = extra1;
            this.extra2 = extra2;
            this.extra3 = extra3;
            this.extra4 = extra4;
            this.extra5 = extra5;
            this.extra6 = extra6;
            this.extra7 = extra7;
            this.extra8 = extra8;
            this.extra9 = extra9;
            this.extra10 = extra10;
            this.extrabig1 = extrabig1;
            this.extrabig2 = extrabig2;
            this.extrabig3 = extrabig3;
            this.extrabig4 = extrabig4;
            this.extrabig5 = extrabig5;
            this.extrabig6 = extrabig6;
            this.extrabig7 = extrabig7;
            this.extrabig8 = extrabig8;
            this.extrabig9 = extrabig9;
            this.extrabig10 = extrabig10;
            this.activated = activated;
        }

        /// <summary>
        /// Copies 30 fields, the 27 attributes plus email, foreign_id and activated; id,
        /// recipientlist_id, status, created, updated and the created_ip/host values stay behind.
        /// </summary>
        public Recipient(RecipientReceive recipient)
        {
            email = recipient.email;
            firstname = recipient.firstname;
            lastname = recipient.lastname;
            gender = recipient.gender;
            title = recipient.title;
            zip = recipient.zip;
            birthdate = recipient.birthdate;
            foreign_id = recipient.foreign_id;
            mailtype = recipient.mailtype;
            extra1 = recipient.extra1;
            extra2 = recipient.extra2;
            extra3 = recipient.extra3;
            extra4 = recipient.extra4;
            extra5 = recipient.extra5;
            extra6 = recipient.extra6;
            extra7 = recipient.extra7;
            extra8 = recipient.extra8;
            extra9 = recipient.extra9;
            extra10 = recipient.extra10;
            extrabig1 = recipient.extrabig1;
            extrabig2 = recipient.extrabig2;
            extrabig3 = recipient.extrabig3;
            extrabig4 = recipient.extrabig4;
            extrabig5 = recipient.extrabig5;
            extrabig6 = recipient.extrabig6;
            extrabig7 = recipient.extrabig7;
            extrabig8 = recipient.extrabig8;
            extrabig9 = recipient.extrabig9;
            extrabig10 = recipient.extrabig10;
            activated = recipient.activated;

        }

        /// <summary>
        /// Same 30 fields as from RecipientReceive; recipientlist_id and status are not copied.
        /// </summary>
        public Recipient(RecipientPost recipient)
        {
            email = recipient.email;
            firstname = recipient.firstname;
            lastname = recipient.lastname;
            gender = recipient.gender;
            title = recipient.title;
            zip = recipient.zip;
            birthdate = recipient.birthdate;
            foreign_id = recipient.foreign_id;
            mailtype = recipient.mailtype;
            extra1 = recipient.extra1;
            extra2 = recipient.extra2;
            extra3 = recipient.extra3;
            extra4 = recipient.extra4;
            extra5 = recipient.extra5;
            extra6 = recipient.extra6;
            extra7 = recipient.extra7;
            extra8 = recipient.extra8;
            extra9 = recipient.extra9;
            extra10 = recipient.extra10;
            extrabig1 = recipient.extrabig1;
            extrabig2 = recipient.extrabig2;
            extrabig3 = recipient.extrabig3;
            extrabig4 = recipient.extrabig4;
            extrabig5 = recipient.extrabig5;
            extrabig6 = recipient.extrabig6;
            extrabig7 = recipient.extrabig7;
            extrabig8 = recipient.extrabig8;
            extrabig9 = recipient.extrabig9;
            extrabig10 = recipient.extrabig10;
            activated = recipient.activated;
        }

        /// <summary>
        /// Copy constructor. It is chosen by the static type of the argument, so a RecipientReceive
        /// held in a Recipient variable comes through here and still loses its extra fields.
        /// Strings are shared references, which is harmless since they are immutable.
        /// </summary>
        public Recipient(Recipient recipient) 
        {
             
            email = recipient.email;
            firstname = recipient.firstname;
            lastname = recipient.lastname;
            gender = recipient.gender;
            title = recipient.title;
            zip = recipient.zip;
            birthdate = recipient.birthdate;
            foreign_id = recipient.foreign_id;
            mailtype = recipient.mailtype;
            extra1 = recipient.extra1;
            extra2 = recipient.extra2;
            extra3 = recipient.extra3;
            extra4 = recipient.extra4;
            extra5 = recipient.extra5;
            extra6 = recipient.extra6;
            extra7 = recipient.extra7;
            extra8 = recipient.extra8;
            extra9 = recipient.extra9;
            extra10 = recipient.extra10;
            extrabig1 = recipient.extrabig1;
            extrabig2 = recipient.extrabig2;
            extrabig3 = recipient.extrabig3;
            extrabig4 = recipient.extrabig4;
            extrabig5 = recipient.extrabig5;
            extrabig6 = recipient.extrabig6;
            extrabig7 = recipient.extrabig7;
            extrabig8 = recipient.extrabig8;
            extrabig9 = recipient.extrabig9;
            extrabig10 = recipient.extrabig10;
            activated = recipient.activated;
        }
    }

    /// <summary>
    /// Recipient as it comes back with server-side data: numeric id, list id, status, timestamps
    /// and the created_ip/host values.
    /// </summary>
    public class RecipientReceive : Recipient
    {
        public int id { get; set; }

        public int recipientlist_id { get; set; }

        public DateTime updated { get; set; }
        public DateTime created { get; set; }

        /// <summary>
        /// The attribute repeats the property name, so "status" maps here as it would without it.
        /// </summary>
        [JsonProperty("status")]
        public string status { get; set; }
        public string created_ip { get; set; }
        public string created_host { get; set; }

        public RecipientReceive() 
        {
            
        }
        
    }

    /// <summary>
    /// Recipient plus the target list id and a status string.
    /// </summary>
    public class RecipientPost : Recipient
    {
        public int recipientlist_id { get; set; }
        public string status { get; set; }
        public RecipientPost() 
        {
            
        }
        
        public RecipientPost(Recipient recipient) 
        { 
        }
    }

    /// <summary>
    /// Recipient extended with its own id, a recipient_id and per-event values (bounced, abused,
    /// clicked, opened, mailing_received, unsubscribed), all kept as strings.
    /// </summary>
    public class RecipientStats : Recipient
    {
        public int id { get; set; }
        public int recipient_id { get; set; }
        public string bounced { get; set; }
        public string abused { get; set; }
        public string clicked { get; set; }
        public string opened { get; set; }
        public string mailing_received { get; set; }
        public string unsubscribed { get; set; }

         
        /// <summary>
        /// Parameterless so Newtonsoft can create the object before setting properties.
        /// </summary>
        public RecipientStats() { }
    }


}
