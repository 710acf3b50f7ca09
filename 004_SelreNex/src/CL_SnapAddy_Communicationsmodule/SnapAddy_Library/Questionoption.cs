/*
 * Data record for one option of a question, plus the Validation type and the per-kind types it
 * refers to. Option order comes from SequenceNumber, and its kind from the bare int
 * QuestionOptionType; Default is a plain flag kept separately from DefaultValue.
 */
using System.Collections.Generic;

namespace CL_SnapAddy_Communicationsmodule.SnapAddy_Library
{
    public class Questionoption
    {
        public string Id { get; set; }
        public string MappingId { get; set; }
        public string QuestionId { get; set; }
        public int SequenceNumber { get; set; }
        public int QuestionOptionType { get; set; }
        public Dictionary<string, string> Texts { get; set; }
        public string Value { get; set; }
        public DefaultValue DefaultValue { get; set; }
        public bool Default { get; set; }
        public Validation Validation { get; set; }
    }
    
    
    public class DefaultValue
    {

    }

    /// <summary>
    /// One property per input kind, each pointing to a type with no members, so a reader can only
    /// tell whether a kind is present (non-null) or not.
    /// </summary>
    public class Validation
    {
        public Date Date { get; set; }
        public Text Text { get; set; }
        public Number Number { get; set; }
        public Textarea Textarea { get; set; }
        public MultiSelection MultiSelection { get; set; }
        public SingleSelection SingleSelection { get; set; }
    }

    public class Date
    {

    }

    public class Text
    {

    }

    public class Number
    {

    }

    public class Textarea
    {

    }

    public class MultiSelection
    {

    }

    public class SingleSelection
    {

    }
}
