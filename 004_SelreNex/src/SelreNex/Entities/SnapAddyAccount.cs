/*
 * Defines a small id and name pair for lookups, and an Account subtype that holds an API key, the
 * last download time and a list of field mappings.
 */
using SelreNex.CL_Newsletter;
using SelreNex.staticFunctions;

using System;
using System.Collections.Generic;

namespace SelreNex.Entities
{
    public class LookupAccount
    {
        /// <summary>
        /// ID and Name are private, so only the constructor sets them and no outside code can read
        /// them.
        /// </summary>
        private int ID { get; set; }
        private string Name { get; set; }
        public LookupAccount(int iD, string name)
        {
            ID = iD;
            Name = name;
        }
    }

    public class SnapAddyAccount : Account
    {
        public string apiKey { get; set; }
        public DateTime? lastDownload { get; set; }

        public List<SnapAddyMapping> mappings { get; set; }
        public SnapAddyAccount()
        {

        }

        public SnapAddyAccount(int ID, string name, string apiKey, DateTime? lastDownload)
        {
            this.ID = ID;
            Name = name;
            this.apiKey = apiKey;
            this.lastDownload = lastDownload;
        }
    }
}
