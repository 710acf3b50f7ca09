/*
 * Adds newsletter fields to Account; the three nullable ones start null and NewExport starts
 * false.
 */
using System;

namespace SelreNex.Entities
{
    public class NewsletterAccount : Account
    {
        public DateTime? lastmailing { get; set; } = null;

        public string newsletterType { get; set; } = null;

        public string lookUpEditDisplayName { get; set; } = null;

        public bool NewExport { get; set; }
    }
}
