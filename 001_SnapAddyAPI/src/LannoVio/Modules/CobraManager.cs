/*
 * Finds Cobra addresses whose contacts hold a questionnaire id in a configurable contact column,
 * optionally limited by the contact's creation date. Each method runs one query per questionnaire,
 * reads the address ID from the first result column, loads that Address through the shared unit of
 * work and appends it to a single list. DISTINCT works only inside one query, so an address that
 * matches two questionnaires is added twice. The column name cannot be a parameter, so it is
 * bracket-quoted and spliced into the SQL text.
 */
using Cobra.Common;
using Cobra.Common.Database.Data;
using Cobra.Common.UnitOfWorkManagement;
using CL_SnapAddy_Communicationsmodule.SnapAddy_Library;
using System;
using System.Collections.Generic;
using SelreNex.Entities;
using System.Data.SqlClient;
using SelreNex.CL_Newsletter;
using DevExpress.Xpo.DB;

namespace LannoVio.Modules
{
    public class CobraManager
    {
        private readonly CobraUnitOfWork uow;
        /// <summary>
        /// Without an explicit unit of work the manager uses Cobra's default one, and every query
        /// and object load goes through it.
        /// </summary>
        public CobraManager(CobraUnitOfWork uow = null)
        {
            if(uow == null)
                uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            this.uow = uow;
        }

        /// <summary>
        /// Brackets a column name and doubles any closing bracket, so "A]B" becomes "[A]]B]" and a
        /// null name becomes "[]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Doubles single quotes, so O'Neil becomes O''Neil; Convert.ToString turns a null object
        /// into an empty string.
        /// </summary>
        private static string EscapeLiteral(object value)
        {
            return Convert.ToString(value)?.Replace("'", "''");
        }

        public List<Address> getAddressesbyQuestionnaireID(List<Questionnaire> questionnaires, CobraField field)
        {
            List<Address> addresses = new List<Address>();
            foreach (Questionnaire questionnaire in questionnaires)
            {
                // This overload has no date filter and puts the id into the SQL text as a quoted
                // literal after escaping, instead of passing it as a parameter.
                using (SqlDataReader reader = uow.ExecuteReader("SELECT distinct AD.ID, AD.LASTNAME0, CO.TEXT1 FROM CONTACTS CO left join ADDRESSES AD ON CO.SUPERID = AD.ID WHERE CO." + QuoteIdentifier(field.logicalName) + " ='" + EscapeLiteral(questionnaire.Id) + "';"))
                {
                    while (reader.Read())
                    {
                        // Only column 0, the address ID, is read; each ID is loaded as an Address
                        // object by its key.
                        addresses.Add(uow.GetObjectByKey<Address>(reader.GetInt32(0)));
                    }
                }
            }
            return addresses;
        }
        public List<Address> getAddressesbyQuestionnaireID(List<Questionnaire> questionnaires, CobraField field, DateTime? start, DateTime? End)
        {
            List<Address> addresses = new List<Address>();
            foreach (Questionnaire questionnaire in questionnaires)
            {
                // Start is inclusive and end is exclusive. The dates go as parameters, so no
                // culture formats them.
                SelectedData data = uow.ExecuteQuery(string.Format("SELECT distinct AD.ID, AD.LASTNAME0, CO.TEXT1 FROM CONTACTS CO left join ADDRESSES AD ON CO.SUPERID = AD.ID WHERE CO.{0} = @id AND Co.DATECREATE >= @start AND CO.DATECREATE < @end;", QuoteIdentifier(field.logicalName)), new string[] { "@id", "@start", "@end" }, new object[] { questionnaire.Id, start, End });
                // The statement holds a single SELECT, so its rows are in the first result set.
                foreach (SelectStatementResultRow row in data.ResultSet[0].Rows)
                {
                    addresses.Add(uow.GetObjectByKey<Address>(Convert.ToInt32(row.Values[0])));
                }
            }
            return addresses;
        }
        /// <summary>
        /// Keeps contacts created at or after start, with no upper bound.
        /// </summary>
        public List<Address> getAddressesbyQuestionnaireIDByStartDate(List<Questionnaire> questionnaires, CobraField field, DateTime? start)
        {
            List<Address> addresses = new List<Address>();
            foreach (Questionnaire questionnaire in questionnaires)
            {
                SelectedData data = uow.ExecuteQuery(string.Format("SELECT distinct AD.ID, AD.LASTNAME0, CO.TEXT1 FROM CONTACTS CO left join ADDRESSES AD ON CO.SUPERID = AD.ID WHERE CO.{0} = @id AND Co.DATECREATE >= @start;", QuoteIdentifier(field.logicalName)), new string[] { "@id", "@start" }, new object[] { questionnaire.Id, start });
                foreach (SelectStatementResultRow row in data.ResultSet[0].Rows)
                {
                    addresses.Add(uow.GetObjectByKey<Address>(Convert.ToInt32(row.Values[0])));
                }
            }
            return addresses;
        }
        /// <summary>
        /// Unlike the two-bound overload, end is inclusive here, so a contact created exactly at
        /// the end moment is kept.
        /// </summary>
        public List<Address> getAddressesbyQuestionnaireIDByEndDate(List<Questionnaire> questionnaires, CobraField field, DateTime? end)
        {
            List<Address> addresses = new List<Address>();
            foreach (Questionnaire questionnaire in questionnaires)
            {
                SelectedData data = uow.ExecuteQuery(string.Format("SELECT distinct AD.ID, AD.LASTNAME0, CO.TEXT1 FROM CONTACTS CO left join ADDRESSES AD ON CO.SUPERID = AD.ID WHERE CO.{0} = @id AND Co.DATECREATE <= @end;", QuoteIdentifier(field.logicalName)), new string[] { "@id", "@end" }, new object[] { questionnaire.Id, end });
                foreach (SelectStatementResultRow row in data.ResultSet[0].Rows)
                {
                    addresses.Add(uow.GetObjectByKey<Address>(Convert.ToInt32(row.Values[0])));
                }
            }
            return addresses;
        }
    }
}
