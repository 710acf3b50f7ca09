/*
 * Empty Settings base class with two subclasses: participant settings add an untyped Integrations
 * dictionary, and questionnaire settings add nullable lifespan bounds and flags. Code holding the
 * base type must cast to reach any of these fields.
 */
using System;
using System.Collections.Generic;

namespace CL_SnapAddy_Communicationsmodule.SnapAddy_Library
{
    public class Settings
    {
        
    }
    public class SettingsParticipant : Settings
    {
        public Dictionary<string, object> Integrations { get; set; }
    }

    public class SettingsQuestionnaire : Settings 
    { 
        public BadgeScan BadgeScan { get; set; }
        public Int64? LifespanEnd { get; set; }
        public Int64? LifespanStart { get; set; }
        public Boolean? LifespanActive { get; set; }
        public Boolean? ContactDataMandatory { get; set; }
        public String VrAppExport { get; set; }
    }
}
