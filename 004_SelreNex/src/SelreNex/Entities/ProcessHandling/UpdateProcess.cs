/*
 * Tracks refresh processes in a tree that serializes to XML. UpdateProcess holds ProcessType
 * entries per module, and each entry holds RefreshProcess records. A record carries an account, a
 * user, a program, error and running flags, and begin, pulse and end times. ToXml turns the whole
 * tree into one XML string.
 */
using SelreNex.staticFunctions;

using System.Collections.Generic;
using System.IO;

using System.Xml.Serialization;

namespace SelreNex.Entities.ProcessHandling
{
    public class UpdateProcess
    {
        /// <summary>
        /// ProcessType does not override equality, so the set compares entries by reference, and
        /// two entries with the same Module can both be kept.
        /// </summary>
        public HashSet<ProcessType> ProcessTypes { get; set; }

        public UpdateProcess()
        {
            ProcessTypes = new HashSet<ProcessType>();
        }

        /// <summary>
        /// Serializes the whole object into a string
        /// </summary>
        /// <returns></returns>
        public virtual string ToXml()
        {
            var serializer = new XmlSerializer(typeof(UpdateProcess));
            using (var stringWriter = new StringWriter())
            {
                // Writing to a StringWriter keeps the XML in memory, and the using block disposes
                // the writer after the string is taken.
                serializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }
    }

    public class ProcessType
    {
        public string Module { get; set; }
        public HashSet<RefreshProcess> Processes { get; set; }
        public ProcessType()
        {
            Processes = new HashSet<RefreshProcess>();
        }

    }

    public class RefreshProcess
    {
        public string subModule { get; set; }
        public bool Error { get; set; }
        public int AccountID { get; set; }
        public Functions.RefreshProcessType Type { get; set; }
        public string User { get; set; }
        public string Programm { get; set; }
        public System.DateTime LastBeginDate { get; set; }
        public System.DateTime PulseDate { get; set; }
        public System.DateTime LastEndDate { get; set; }
        public bool Running { get; set; }
    }
}
