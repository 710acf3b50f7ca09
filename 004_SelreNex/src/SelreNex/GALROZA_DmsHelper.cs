/*
 * Fills in the values of document-management keywords for one record and can let the user complete
 * them in a dialog. ResolveKeyWords walks the keyword list, fills each empty value through
 * ResolveKeywordValue, and decides whether the keyword dialog is needed. ResolveKeywordValue picks
 * a helper by keyword type: link, database, user, date or field value. Field values come from the
 * GetFieldValue overloads. When the keyword's table is the start table, they read the value
 * directly from the start record or view. Otherwise they follow a relation route across tables,
 * build a dotted member path and evaluate it on the start or parent record. The constructor fixes
 * the record context, and ParentRecordId has to be set before resolving if its parent fallback
 * should apply.
 */
using Cobra.Common;
using Cobra.Common.Database.BusinessObjects.Schema;
using Cobra.Common.Database.Data;
using Cobra.Common.Database.Exceptions;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.Database.Schema;
using Cobra.Common.Database.Session;
using Cobra.Common.DataPresentation;
using Cobra.Common.DocumentManagement;
using Cobra.Common.DocumentManagement.Classes;
using Cobra.Common.DocumentManagement.Interfaces;
using Cobra.Common.FileManagement;
using Cobra.Common.Logging.LoggingService;
using Cobra.Common.UserManagement;
using Cobra.Common.Utilities;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SelreNex
{
    /// <summary>
    /// Holds the context of one record, which is the document field, the view data or single
    /// record, and the record id, and resolves keyword values against it. User names are taken from
    /// the caller or from the user management service.
    /// </summary>
    internal class GALROZA_DmsHelper : IDisposable
    {

        /// <summary>
        /// Field the document belongs to. Its table's logical name is the start table for
        /// Fieldvalue keywords, and its display name is the value of the DocumentField keyword.
        /// </summary>
        FieldInfo _DocumentField;
        CobraInfo _CobraInfo;
        IUserManagement _userMan;
        /// <summary>
        /// Record id of the start record, where 0 means none. With 0, CreateCobraLink reads the ID
        /// from the current view instead, and the id-based field lookup loads no record.
        /// </summary>
        int _RecordId;
        /// <summary>
        /// _SingleRecord and _CurrentViewData are the two possible start objects for Fieldvalue
        /// keywords. When the view data is set it is used ahead of the single record, and when both
        /// are null the record is loaded by _RecordId.
        /// </summary>
        ReadOnlyDynamicClass _SingleRecord;
        ICurrentViewData _CurrentViewData;
        private bool disposed;
        /// <summary>
        /// Caller-supplied user names. A null name means the current user of _userMan is asked each
        /// time that keyword is resolved.
        /// </summary>
        private string _currentUserShortName;
        private string _currentUserLongName;


        /// <summary>
        /// Id of a parent record. GetFieldValue uses it only when no start object exists and the
        /// route's first point goes from SUPERID to ID. The value 0 turns this fallback off, so set
        /// the property before calling ResolveKeyWords.
        /// </summary>
        public int ParentRecordId { get; set; }



        /// <summary>
        /// Initializes a new instance of the <see cref="GALROZA_DmsHelper"/> class.
        /// </summary>
        /// <param name="documentField">The document field.</param>
        /// <param name="cvd">The cvd.</param>
        /// <param name="singleRecord">The single record.</param>
        /// <param name="recordId">The record identifier.</param>
        /// <param name="cobraInfo">The cobra info.</param>
        /// <param name="currentUserShortName">Kürzel des aktuellen Benutzers (optional). Wenn null, wird das Kürzel des aktuellen Benutzers aus IUserManagement verwendet</param>
        /// <param name="currentUserLongName">Langname des aktuellen Benutzers (optional). Wenn null, wird der Langname des aktuellen Benutzers aus IUserManagement verwendet</param>
        public GALROZA_DmsHelper(FieldInfo documentField, ICurrentViewData cvd, ReadOnlyDynamicClass singleRecord, int recordId, CobraInfo cobraInfo, string currentUserShortName = null, string currentUserLongName = null)
        {
            // Only stores the context. Nothing is resolved until ResolveKeyWords or one of the
            // public lookups is called.
            _DocumentField = documentField;
            _CurrentViewData = cvd;
            _SingleRecord = singleRecord;
            _RecordId = recordId;
            _CobraInfo = cobraInfo;
            _currentUserShortName = currentUserShortName;
            _currentUserLongName = currentUserLongName;

            // The user management service is resolved also when the names are passed: it
            // answers a name that is missing and the user attributes.
            _userMan = CobraMain.Container.ResolveType<IUserManagement>();
        }

        /// <summary>
        /// Startet den Dialog zum Auflösen der Stichwort-Werte
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="keywords"></param>
        /// <returns></returns>
        public bool ResolveKeyWords(string documentType, List<DmsKeyword> keywords, bool withUserInput, string descriptionMessage, ref bool addDocumentAsExtern)
        {
            // The SB, EA and MB types, compared case-insensitively, clear the external flag.
            // Because userResolveNeeded starts from that flag, the dialog is then shown only if a
            // keyword below asks for it.
            if (string.Compare(documentType, "SB", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Speicherbeleg - herauskommen. Machen wir jetzt im Hintergrund!
                addDocumentAsExtern = false;
            }
            else if (string.Compare(documentType, "EA", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Freie Adresse - herauskommen
                addDocumentAsExtern = false;
            }
            else if (string.Compare(documentType, "MB", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Meldebeleg - Auflösen nicht anzeigen!
                addDocumentAsExtern = false;
            }
            // Wenn true Schlüsselwörter durch Benutzer auflösen, sonst nur die einfachen
            bool userResolveNeeded = addDocumentAsExtern;
            bool blnReturn;

            // Default-Kennwörter wie jede Objektart (ID, BUHRDATA) etc. als keyword-Werte setzen
            foreach (DmsKeyword item in keywords)
            {
                // Only empty values are touched, so values the caller filled in beforehand are
                // kept as they are.
                if (string.IsNullOrEmpty(item.KeywordValue))
                {
                    // The keyword types listed here resolve to an empty string in
                    // ResolveKeywordValue, so only the dialog can supply them. Meeting one of them
                    // without a value forces userResolveNeeded to true.
                    switch (item.KeywordDef.DmsKeywordType)
                    {

                        case DmsKeywordType.FirstOfPages:
                        case DmsKeywordType.TwoThirdsOfTheFirstPage:
                        case DmsKeywordType.DocumentExtension:
                            {
                                userResolveNeeded = true;
                                break;
                            }

                        case DmsKeywordType.UniqueID:
                            {
                                userResolveNeeded = true;
                                break;
                            }
                        case DmsKeywordType.DocumentFieldNoWFIndexParent_Order_Address:
                        case DmsKeywordType.DocumentFieldNoWFIndexParent_Applicant:
                        case DmsKeywordType.DocumentFieldNoWFIndex_Object:
                            {
                                userResolveNeeded = true;
                                break;
                            }

                    }
                    // Keywords auflösen
                    if (string.IsNullOrEmpty(item.KeywordValue))
                    {
                        // The DocumentType keyword takes the documentType argument exactly as
                        // passed, case included.
                        if (item.KeywordDef.DmsKeywordType == DmsKeywordType.DocumentType)
                        {
                            // Die übergebene Vorgangsart
                            item.KeywordValue = documentType;
                        }
                        else
                        {
                            // ResolveKeywordValue returns an empty string for a type without a
                            // case. A ValueOnly keyword can come back null when its definition is
                            // not a text definition.
                            item.KeywordValue = ResolveKeywordValue(item.KeywordDef);
                        }
                    }
                }
            }

            // Nur wenn eine Benutzereingabe gewünscht und nötig ist, wird der Dialog angezeigt
            blnReturn = true;
            // The non-short-circuit & evaluates both flags. The dialog runs only when both are
            // true, and its result and any change it makes to addDocumentAsExtern go back to the
            // caller. Without a dialog the method returns true.
            if (withUserInput & userResolveNeeded)
            {
                blnReturn = CobraMain.Container.ResolveType<IDmsUI>().ShowResolveKeywordDialog(keywords, null, descriptionMessage, ref addDocumentAsExtern);
            }
            return blnReturn;
        }

        /// <summary>
        /// Calculates a new value from the keyword definition that then will be used instead of the keyword.
        /// </summary>
        /// <param name="kwDef">The definition of the corresponding keyword.</param>
        /// <returns>The resolved value.</returns>
        private string ResolveKeywordValue(DmsKeywordDef kwDef)
        {
            // Starts empty, so a null definition or a type without a case yields an empty string.
            string kwValue = "";

            if (kwDef != null)
            {
                switch (kwDef.DmsKeywordType)
                {
                    case DmsKeywordType.CobraLink:
                        kwValue = CreateCobraLink(kwDef);
                        break;

                    case DmsKeywordType.DatabaseFilename:
                        kwValue = GetDatabaseFileName();
                        break;

                    case DmsKeywordType.DatabaseID:
                        kwValue = GetDatabaseID();
                        break;

                    case DmsKeywordType.DocumentField:
                        kwValue = _DocumentField.DisplayName;
                        break;

                    case DmsKeywordType.DocumentExtension:
                        kwValue = "";
                        break;

                    case DmsKeywordType.Fieldvalue:

                        // The start object is chosen in this order: the view data if set,
                        // otherwise the single record, otherwise the record loaded by _RecordId.
                        if (_CurrentViewData == null && _SingleRecord == null)
                        {
                            // With neither view nor record, the record is loaded by _RecordId from
                            // the document field's table. An id of 0 loads nothing, and the value
                            // comes back empty.
                            kwValue = GetFieldValue(kwDef, _DocumentField.Table.LogicalName, _RecordId);
                        }
                        else if (_CurrentViewData == null)
                        {
                            kwValue = GetFieldValue(kwDef, _DocumentField.Table.LogicalName, _SingleRecord, null);
                        }
                        else
                        {
                            kwValue = GetFieldValue(kwDef, _DocumentField.Table.LogicalName, null, _CurrentViewData);
                        }
                        break;

                    case DmsKeywordType.ValueOnly:
                        // The Description of a text definition is used as the literal value. Any
                        // other definition type gives null.
                        kwValue = (kwDef as DmsKeywordDefText)?.Description;
                        break;

                    case DmsKeywordType.FirstOfPages:
                        kwValue = "";
                        break;
                    case DmsKeywordType.TwoThirdsOfTheFirstPage:
                        kwValue = "";
                        break;

                    case DmsKeywordType.UserAttribute:
                        // Only user-attribute definitions carry an attribute name. Another
                        // definition type leaves the value empty.
                        DmsKeywordDefUserAttribute defUserAttribute = kwDef as DmsKeywordDefUserAttribute;
                        if (defUserAttribute != null)
                        {
                            kwValue = GetUserAttribute(defUserAttribute.UserAttributeName);
                        }
                        break;

                    case DmsKeywordType.UniqueID:
                        kwValue = "";
                        break;

                    case DmsKeywordType.DocumentFieldNoWFIndexParent_Order_Address:
                        kwValue = "";
                        break;

                    case DmsKeywordType.DocumentFieldNoWFIndexParent_Applicant:
                        kwValue = "";
                        break;

                    case DmsKeywordType.DocumentFieldNoWFIndex_Object:
                        kwValue = "";
                        break;

                    case DmsKeywordType.UserLongname:
                        // The caller's long name is used first, and only a null one falls back to
                        // the user management service. An empty string passed in is therefore
                        // kept.
                        kwValue = _currentUserLongName ?? _userMan.CurrentUser.Longname;
                        break;

                    case DmsKeywordType.CurrentLongDate:
                        // Today's local date, written with a fixed year-month-day pattern using
                        // hyphens, so the culture's date order does not change it.
                        kwValue = DateTime.Today.ToString("yyyy-MM-dd");
                        break;

                    case DmsKeywordType.UserShortname:
                        // Same rule as the long name: a null short name asks the user management
                        // service, and any other value is used as given.
                        kwValue = _currentUserShortName ?? _userMan.CurrentUser.Shortname;
                        break;
                }
            }

            return kwValue;
        }

        /// <summary>
        /// Returns the cobra link for the selected record for the COBRA management
        /// </summary>
        /// <param name="kwDef">The keyword definition.</param>
        /// <returns>Return the cobra link for the selected record.</returns>
        private string CreateCobraLink(DmsKeywordDef kwDef)
        {
            string link = "";

            // Only DmsKeywordDefMiscellaneous definitions produce a link. Any other definition
            // returns the empty string.
            DmsKeywordDefMiscellaneous kwMisc = kwDef as DmsKeywordDefMiscellaneous;

            if (kwMisc != null)
            {
                string id = "";

                // A known record id is written as invariant text. Otherwise the ID column of the
                // current view of the keyword's document table is read from the data source
                // provider, and a missing provider leaves the id empty.
                if (_RecordId != 0)
                {
                    id = _RecordId.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    IDataSourceProvider aDSB = CobraMain.Container.ResolveType<IDataSourceProvider>();
                    if (aDSB != null)
                    {
                        id = aDSB.GetViewData(kwMisc.DocumentFieldInfo.Table.ID).GetValue("ID").ToString();
                    }
                }


                // Joins the table's logical name and the id into the goto form.
                link = "cobra://goto/" + kwMisc.DocumentFieldInfo.Table.LogicalName + "/id=" + id;
            }

            // The whole link is lowercased, so table ADDRESSES with id 17 ends in addresses/id=17.
            return link.ToLower();
        }

        /// <summary>
        /// Returns the current database file name.
        /// </summary>
        /// <returns>The current database file name.</returns>
        private string GetDatabaseFileName()
        {
            // Strips the folder and the extension from the path of the current address database.
            return Path.GetFileNameWithoutExtension(CobraMain.UnitOfWorkProvider.CurrentAddressDataBase);
        }

        /// <summary>
        /// Returns the guid of the current database file.
        /// </summary>
        /// <returns>The guid of the current database file.</returns>
        private string GetDatabaseID()
        {
            string ret = "";
            try
            {
                Session _CobraSession = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                // The database guid is the PropertyValue of the Setting row whose PropertyName is
                // DBGuid in the default unit of work. If no such row exists, the result is an
                // empty string.
                var setting = _CobraSession.FindObject<Cobra.Common.Database.Setting>(CriteriaOperator.Parse("[PropertyName]=?", "DBGuid"));

                if (setting != null)
                {
                    ret = setting.PropertyValue;
                }
            }
            catch (Exception ex)
            {
                // Lookup errors are logged, and the empty string is returned instead of an
                // exception.
                CobraMain.Logger.Error("DmsKeywordResolver::GetDatabaseID - Error resolving database ID", ex);
            }

            return ret;
        }


        /// <summary>
        /// Try to get the Docuement field form current record.
        /// </summary>
        /// <param name="currentRecord">Current  Record.</param>
        /// <param name="documentField">The Document-field.</param>
        /// <param name="routeToField">RelationRoute to the document field.</param>
        /// <returns>The value or empty string</returns>
        public string GetDocumentFieldValue(ReadOnlyDynamicClass currentRecord, FieldInfo documentField, RelationRoute routeToField)
        {
            object ret = null;
            string retNULL = string.Empty;

            // A null record gives the empty string.
            if (currentRecord != null)
            {
                // Same table or not?
                TableInfo tiFromRO = currentRecord.GetTableDefintion();

                // When the record's table and the field's table match case-insensitively, the
                // field is read directly as a member and no route is used.
                if (string.Compare(tiFromRO.LogicalName, documentField.Table.LogicalName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    //We have the field
                    ret = currentRecord.GetMemberValue(documentField.LogicalName);
                }
                else // Build xpo query ....
                {
                    IDatabaseSchema ids = CobraMain.Container.ResolveType<IDatabaseSchema>();

                    // Without a route from the caller, all schema routes from the record's table
                    // to the field's table are listed and GetCorrectRoute picks one. If there is
                    // no route, the result stays empty.
                    if (routeToField == null)
                    {
                        List<RelationRoute> allRoutes = ids.GetRelationRoutes(tiFromRO, documentField.Table).ToList();

                        if (allRoutes.Count > 0)
                        {
                            routeToField = GetCorrectRoute(allRoutes);
                        }
                    }

                    if (routeToField != null)
                    {
                        string path2Field = string.Empty;
                        ReadOnlyDynamicClass xBase = currentRecord;
                        // Each route point adds one dotted segment. A OneToOne start field adds
                        // the target's Table.Field; any other start field adds its own name,
                        // except that SUPERID is replaced by the target table's name. For a single
                        // SUPERID point to table PARENT and the field NAME, the path is
                        // PARENT.NAME.
                        for (int i = 0; i < routeToField.Count; i++)
                        {
                            FieldInfo fieldcollectionFrom = routeToField[i].From;
                            FieldInfo fieldcollectionTo = routeToField[i].To;

                            string SSpath = string.Empty;
                            if (fieldcollectionFrom.Type == FieldType.OneToOne)
                            {
                                SSpath = fieldcollectionTo.Table.LogicalName + "." + fieldcollectionTo.LogicalName;
                                path2Field += SSpath;
                            }
                            else
                            {
                                SSpath = string.Compare(fieldcollectionFrom.LogicalName, "SUPERID", StringComparison.OrdinalIgnoreCase) != 0 ? fieldcollectionFrom.LogicalName : fieldcollectionTo.Table.LogicalName;
                                path2Field += SSpath;
                            }

                            // Alongside the path, each related object on the route is fetched and
                            // reloaded, so the later evaluation reads current data. A null step
                            // stops the reloads but not the building of the path.
                            if (xBase != null) { xBase = (ReadOnlyDynamicClass)xBase.GetMemberValue(SSpath); }
                            xBase?.Reload();


                            path2Field += ".";
                        }

                        // The field name is appended only after at least one segment exists.
                        if (!string.IsNullOrEmpty(path2Field))
                        {
                            path2Field += documentField.LogicalName;
                        }
                        try
                        {
                            // The whole path is evaluated from currentRecord. An evaluation error
                            // is logged and leaves the result empty.
                            ret = currentRecord.Evaluate(path2Field);
                        }
                        catch (Exception ex)
                        {
                            CobraMain.Logger.Error("DmsKeywordResolver::GetDocumentFieldValue - Error in rodc.Evaluate(path2Field)", ex);
                        }
                    }
                }
            }

            // Non-null values become text through ToString, so numbers and dates follow the
            // current culture.
            if (ret != null)
            {
                retNULL = ret.ToString();
            }

            return retNULL;
        }

        /// <summary>
        /// Resolves a Fieldvalue keyword against the start table TableName and a start object,
        /// given as singleRecord or as currentViewData. With both null nothing is read. Any
        /// exception, including one from a definition that is not a DmsKeywordDefField, is logged,
        /// and the value set up to that point is returned as text.
        /// </summary>
        internal string GetFieldValue(DmsKeywordDef kwDef, string TableName, ReadOnlyDynamicClass singleRecord, ICurrentViewData currentViewData)
        {
            object kwValue = "";

            {
                try
                {
                    DmsKeywordDefField kwdf = kwDef as DmsKeywordDefField;

                    // CONTACTS is the only table that gets the MANDANT and PROJECT special cases
                    // below.
                    bool table_name_Is_CONTACTS = string.Compare(kwdf.KeywordDefFieldInfo.Table.LogicalName, "CONTACTS", true) == 0;
                    IDatabaseSchema ids = CobraMain.Container.ResolveType<IDatabaseSchema>();

                    if (singleRecord != null || currentViewData != null)
                    {
                        //////////////// It is the same datasource as from where Document Dialog is started ///////////////////////////////////
                        if (string.Compare(TableName, kwdf.KeywordDefFieldInfo.Table.LogicalName, true) == 0)
                        {
                            // In the start table, MANDANT and PROJECT of CONTACTS are not read
                            // directly. The MANDANTID or PROJECTID value is used as the key of a
                            // MandantProject and replaced by its MandantName. If no such object
                            // exists, the raw id is kept.
                            if (table_name_Is_CONTACTS && string.Compare(kwdf.KeywordDefFieldInfo.LogicalName, "MANDANT", true) == 0)
                            {
                                kwValue = singleRecord == null ? currentViewData.GetValue("MANDANTID") : singleRecord.GetMemberValue("MANDANTID");
                                MandantProject mki = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.GetObjectByKey<MandantProject>(kwValue);

                                if (mki != null)
                                {
                                    kwValue = mki.MandantName;
                                }

                            }
                            else if (table_name_Is_CONTACTS && string.Compare(kwdf.KeywordDefFieldInfo.LogicalName, "PROJECT", true) == 0)
                            {
                                kwValue = singleRecord == null ? currentViewData.GetValue("PROJECTID") : singleRecord.GetMemberValue("PROJECTID");
                                MandantProject mki = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.GetObjectByKey<MandantProject>(kwValue);

                                if (mki != null)
                                {
                                    kwValue = mki.MandantName;
                                }
                            }
                            else
                            {
                                // Any other field of the start table is read directly, from the
                                // view when it is set and from singleRecord otherwise.
                                kwValue = singleRecord == null ? currentViewData.GetValue(kwdf.KeywordDefFieldInfo.LogicalName) : singleRecord.GetMemberValue(kwdf.KeywordDefFieldInfo.LogicalName);
                            }
                        }
                        else
                        {
                            // A route stored with the keyword definition is deserialized and used
                            // as it is. Only when there is none is a route computed from the
                            // schema between the start table and the keyword's table.
                            RelationRoute routeToField = string.IsNullOrEmpty(kwdf.Route) ? null : Serializer<RelationRoute>.LoadFromString(kwdf.Route);
                            string path2Field = string.Empty;

                            if (routeToField == null) // Old stuff! + also for WF_Index
                            {
                                TableInfo tableInfoFromRO = ids.GetTableByName(TableName);
                                List<RelationRoute> allRoutes = ids.GetRelationRoutes(tableInfoFromRO, kwdf.KeywordDefFieldInfo.Table).ToList();
                                if (allRoutes.Count > 0)
                                {
                                    routeToField = GetCorrectRoute(allRoutes);
                                }
                            }


                            // Documents that do not load attachments => e.g. G2N "Fax-Documents" or Overview from "Costumer-Overview" !
                            if (routeToField != null)
                            {
                                ReadOnlyDynamicClass xBase = null;

                                // The base object is singleRecord if given, otherwise the object
                                // behind the view, otherwise the record loaded by the view's ID
                                // from the view's table. An ID of 0 leaves the base object null.
                                if (singleRecord != null)
                                {
                                    xBase = singleRecord;
                                }
                                else
                                {
                                    xBase = currentViewData.GetInnerObject() as ReadOnlyDynamicClass;

                                    if (xBase == null)
                                    {
                                        int id = (int)(currentViewData.GetValue("ID") ?? 0);
                                        if (id != 0)
                                        {
                                            xBase = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.GetObjectByKey(currentViewData.Table.GetXPClassInfo(), id) as Cobra.Common.Database.Data.ReadOnlyDynamicClass;
                                        }
                                    }
                                }

                                bool doForeignKeyWithParentID = false;
                                // Parent fallback: when there is no base object, ParentRecordId is
                                // nonzero and the first route point goes from SUPERID to ID, the
                                // parent is loaded from that point's target table. The loop then
                                // starts at the second point, because the parent already stands
                                // for the first step.
                                if (xBase == null && ParentRecordId != 0 && string.Compare(routeToField[0].From.LogicalName, "SUPERID", StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(routeToField[0].To.LogicalName, "ID", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    xBase = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.GetObjectByKey(routeToField[0].To.Table.GetXPClassInfo(), ParentRecordId) as Cobra.Common.Database.Data.ReadOnlyDynamicClass;
                                    doForeignKeyWithParentID = true;
                                }

                                if (xBase != null)
                                {
                                    ReadOnlyDynamicClass xStep = xBase;
                                    // Segments are built with the same rules as in
                                    // GetDocumentFieldValue, and each step object is reloaded. A
                                    // null step stops only the reloads.
                                    for (int i = (doForeignKeyWithParentID) ? 1 : 0; i < routeToField.Count; i++) // Das schlimme ist ... das kommt nur einmal vor
                                    {
                                        FieldInfo fieldcollectionFrom = routeToField[i].From;
                                        FieldInfo fieldcollectionTo = routeToField[i].To;

                                        string SSpath = string.Empty;
                                        if (fieldcollectionFrom.Type == FieldType.OneToOne)
                                        {
                                            SSpath = fieldcollectionTo.Table.LogicalName + "." + fieldcollectionTo.LogicalName;
                                            path2Field += SSpath;
                                        }
                                        else
                                        {
                                            SSpath = string.Compare(fieldcollectionFrom.LogicalName, "SUPERID", StringComparison.OrdinalIgnoreCase) == 0 ? fieldcollectionTo.Table.LogicalName : fieldcollectionFrom.LogicalName;
                                            path2Field += SSpath;
                                        }

                                        xStep = (ReadOnlyDynamicClass)xStep?.GetMemberValue(SSpath);
                                        xStep?.Reload();

                                        path2Field += ".";
                                    }



                                    // The field name is appended even when the path is still empty
                                    // after the parent fallback. A route made only of the
                                    // SUPERID-to-ID point therefore gives just the field name,
                                    // which is evaluated on the parent record.
                                    if (!string.IsNullOrEmpty(path2Field) | doForeignKeyWithParentID)
                                    {
                                        path2Field += kwdf.KeywordDefFieldInfo.LogicalName;
                                    }
                                    try
                                    {
                                        // Here the path is evaluated on xBase, which may be the
                                        // parent record, and not on the original start object.
                                        kwValue = xBase.Evaluate(path2Field);
                                    }
                                    catch (Exception ex)
                                    {
                                        CobraMain.Logger.Error("DmsKeywordResolver::GetFieldValue - Error in rodc.Evaluate(path2Field)", ex);
                                    }
                                }
                            }
                            else
                            {
                                // Sonderbehandlung: Wenn die Stichwort-Tabelle ADDRESSES (oder AP_OM_OPPORTUNITY) ist und in (aktueller Sicht oder) singleRecord die OPPORTUNITY vorhanden ist, dann wird hier versucht die benötigten Informationen aus OPPORTUNITY zu holen!
                                bool opportunity_Is_OparentTable = string.Compare(kwdf.KeywordDefFieldInfo.Table.LogicalName, "AP_OM_OPPORTUNITY", StringComparison.OrdinalIgnoreCase) == 0;
                                // Used only when there is no route: for the keyword tables
                                // ADDRESSES and AP_OM_OPPORTUNITY, the first foreign key of the
                                // document table whose parent field is OPPORTINITY_PK is followed
                                // to an opportunity. The value is then read from the opportunity
                                // itself or from its Address.
                                if (string.Compare(kwdf.KeywordDefFieldInfo.Table.LogicalName, "ADDRESSES", StringComparison.OrdinalIgnoreCase) == 0 | opportunity_Is_OparentTable)
                                {
                                    foreach (FieldInfo fi in kwdf.DocumentFieldInfo.Table.FieldCollection)
                                    {
                                        if (fi.Type == FieldType.ForeignKey && string.Compare(fi.ParentField.LogicalName, "OPPORTINITY_PK", StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            Cobra.Common.Opportunity.Opportunity opor = currentViewData == null ? 
                                                singleRecord.GetMemberValue<Cobra.Common.Opportunity.Opportunity>(fi.LogicalName) : 
                                                (Cobra.Common.Opportunity.Opportunity)currentViewData.GetValue(fi.LogicalName);

                                            // Every break in this loop ends the scan at the first
                                            // matching key, whether or not a value was found.
                                            if (opor == null) { break; }

                                            // The opportunity is reloaded so that it, and the
                                            // address it leads to, are read with current data.
                                            opor.Reload();

                                            if (opportunity_Is_OparentTable)
                                            {
                                                kwValue = opor.GetMemberValue(kwdf.KeywordDefFieldInfo.LogicalName);
                                                break;
                                            }

                                            Address addr = opor.Address;
                                            if (addr == null) { break; }

                                            kwValue = addr.GetMemberValue(kwdf.KeywordDefFieldInfo.LogicalName);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Date-time fields are formatted with hyphens between all parts, including
                    // hours, minutes and seconds. A null or non-DateTime value makes the cast
                    // throw, and the catch below logs that.
                    if (kwdf.KeywordDefFieldInfo.Definition.SqlType == DbType.DateTime)
                    {
                        kwValue = ((DateTime)kwValue).ToString("yyyy-MM-dd HH-mm-ss");
                    }                    
                }
                catch (Exception e)
                {
                    CobraMain.Logger.Error("DmsKeywordResolver::GetFieldValue - Error retrieving field value", e);
                }
            }

            // Null becomes the empty string, and every other value is converted with ToString.
            if (kwValue != null)
            {
                return kwValue.ToString();
            }

            return string.Empty;
        }

        // Bevorzugt die SuperID-Route, sonst die erste gefundene Route
        private RelationRoute GetCorrectRoute(List<RelationRoute> routes)
        {
            // Picks the first route in which every point starts at a ParentOf field and ends at a
            // OneToOne field. A route with no points also passes this All test.
            RelationRoute rrTables = (
                from r2 in routes 
                where r2.All((RelationRoute.RelationPoint w) 
                => w.To.Type == FieldType.OneToOne && w.From.Type == FieldType.ParentOf) 
                select r2).FirstOrDefault();

            if (rrTables != null)
            {
                CobraMain.Logger.Debug("SuperID Route gefunden.");
                return rrTables;
            }

            // If no route matches, the first route in the list is used, and an empty list gives
            // null.
            if (routes.Count > 0) { return routes[0]; }
            return null;
        }

        /// <summary>
        /// Turns one field of the start object into a keyword value. An empty fieldName gives the
        /// keyword name in parentheses, so a keyword named Name yields (Name). A nonzero id that
        /// has been read is resolved by loading that record of tableName through the id-based
        /// overload.
        /// </summary>
        private object GetFieldValue(DmsKeywordDefField kwdf, string tableName, string fieldName, ReadOnlyDynamicClass singleRecord, ICurrentViewData currentViewData)
        {
            object kwValue = null;
            int recordid = 0;

            if (!string.IsNullOrEmpty(fieldName))
            {
                if (singleRecord != null)
                {
                    // With singleRecord, the field is always read as an int record id. A value
                    // that is not an int makes the cast throw.
                    recordid = (int)singleRecord.GetMemberValue(fieldName);
                }
                else if (string.Compare(fieldName, "SUPERID", true) == 0)
                {
                    recordid = (int)currentViewData.GetValue(fieldName);
                }
                else if (string.Compare(fieldName.Substring(0, 2), "FK", true) == 0)
                {
                    recordid = (int)currentViewData.GetValue(fieldName);
                }
                else
                {
                    kwValue = currentViewData.GetValue(fieldName);
                }

                if (recordid != 0)
                {
                    kwValue = GetFieldValue(kwdf, tableName, recordid);
                }
            }
            else
            {
                kwValue = "(" + kwdf.Name + ")";
            }

            return kwValue;
        }


        /// <summary>
        /// Loads the record with recordId from the table named TableName in the default unit of
        /// work. It then calls the record-based overload with no view. An id of 0 or a key that is
        /// not found passes a null record, so the result is the empty string.
        /// </summary>
        private string GetFieldValue(DmsKeywordDef kwDef, string TableName, int recordId)
        {
            object kwValue = "";
            ReadOnlyDynamicClass record = null;

            if (recordId != 0)
            {
                TableInfo ti = CobraMain.Container.ResolveType<IDatabaseSchema>().GetTableByName(TableName);
                record = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.GetObjectByKey(ti.GetXPClassInfo(), recordId) as Cobra.Common.Database.Data.ReadOnlyDynamicClass;
            }

            kwValue = GetFieldValue(kwDef, TableName, record, null);

            if (kwValue != null)
            {
                return kwValue.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Searches depth-first through parent fields for the keyword's table and field. It returns
        /// the name of the first field of TableName that is the keyword field itself, when
        /// TableName is the keyword table, or whose parent table leads there by recursion. If
        /// nothing is found, the result is empty.
        /// </summary>
        private string GetForeignKeyFieldName(string StartTableName, string TableName, string keywordTableName, string keywordLogicalName)
        {
            string returnValue = string.Empty;
            IDatabaseSchema _DatabaseSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();
            TableInfo tableInfo = _DatabaseSchema.GetTableByName(TableName);

            for (int i = 0; i < tableInfo.FieldCollection.Count; i++)
            {
                FieldInfo fieldInfo = tableInfo.FieldCollection[i];

                if (string.Compare(TableName, keywordTableName, true) == 0 && string.Compare(fieldInfo.LogicalName, keywordLogicalName, true) == 0)
                {
                    returnValue = fieldInfo.LogicalName;
                }
                else if (fieldInfo.ParentField != null)
                {
                    // A field whose parent table is the start table stops the scan of this whole
                    // table, not just of this field. This comparison is case-sensitive, unlike the
                    // others.
                    if (string.Compare(StartTableName, fieldInfo.ParentField.Table.LogicalName) == 0)
                    {
                        break;
                    }

                    // The recursion descends into the parent table. A hit there returns the name
                    // of this foreign key field, not the keyword field.
                    if (!string.IsNullOrEmpty(this.GetForeignKeyFieldName(StartTableName, fieldInfo.ParentField.Table.LogicalName, keywordTableName, keywordLogicalName)))
                    {
                        returnValue = fieldInfo.LogicalName;
                    }
                }

                if (!string.IsNullOrEmpty(returnValue))
                {
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the part before the first dot, so ADDRESSES.NAME gives ADDRESSES. No dot, or a
        /// leading dot, gives the empty string.
        /// </summary>
        private string GetTableName(string fieldName)
        {
            string result = "";

            int pos = fieldName.IndexOf('.');
            if (pos > 0)
            {
                result = fieldName.Substring(0, pos);
            }

            return result;
        }

        /// <summary>
        /// Returns the part after the first dot, so A.B.C gives B.C. No dot, or a leading dot,
        /// gives the empty string.
        /// </summary>
        private string GetFieldName(string fieldName)
        {
            string result = "";

            int pos = fieldName.IndexOf('.');
            if (pos > 0)
            {
                result = fieldName.Substring(pos + 1);
            }

            return result;
        }

        /// <summary>
        /// Returns the value of the specified user attribute.
        /// </summary>
        /// <param name="name">The name of the user attribute.</param>
        /// <returns>The value of the specified user attribute.</returns>
        private string GetUserAttribute(string name)
        {
            string result = "";
            // Without a user management service the result is the empty string.
            if (_userMan == null) { return result; }

            // Attribute names are matched exactly, case included, and the first match wins. If
            // nothing matches, the empty string is returned.
            foreach (IUserAttribute attribute in _userMan.UserAttributes)
            {
                if (attribute.Name == name)
                {
                    result = attribute.Value;
                    break;
                }
            }

            return result;
        }

        #region IDisposable Members

        /// <summary>
        /// Follows the standard dispose pattern: it runs the shared cleanup with isDisposing set to
        /// true and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool isDisposing)
        {
            // Only sets the disposed flag the first time. Further calls change nothing.
            if (!this.disposed)
            {
                disposed = true;
            }
        }
        #endregion
    }
}
