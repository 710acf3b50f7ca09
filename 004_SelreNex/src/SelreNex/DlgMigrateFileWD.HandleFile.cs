using System;
using System.Data;
using System.IO;
using System.Linq;
using WINDREAMLib;

namespace SelreNex
{
    public partial class DlgMigrateFileWD
    {
        /// <summary>
        /// Copies one file into the windream folder destDir (a windream path without drive letter),
        /// sets the chosen object type and the index values of the mapping grid, and deletes the
        /// source if chosen. A file that already exists in windream is left as it is and not
        /// counted. Returns false once the limit is reached, which ends the walk.
        /// </summary>
        bool HandleFile(string file, string destDir)
        {
            var drive = windreamConnection.WDdrive + ":";
            var wmFolder = destDir.TrimEnd('\\', '/');
            var fileName = Path.GetFileName(file);

            // The file name (not the extension) is shortened until the whole target path fits.
            if (_WMProviderSettings.MaxLength == "true" && int.TryParse(_WMProviderSettings.MaxLengthValue, out var maxLength))
            {
                var name = Path.GetFileNameWithoutExtension(fileName);
                var tooLong = (drive + wmFolder + "\\" + fileName).Length - maxLength;
                if (tooLong > 0 && tooLong < name.Length)
                    fileName = name.Substring(0, name.Length - tooLong) + Path.GetExtension(fileName);
            }
            var wmPath = wmFolder + "\\" + fileName;

            if (File.Exists(drive + wmPath))
                return true;
            Directory.CreateDirectory(drive + wmFolder);
            File.Copy(file, drive + wmPath);

            var oDoc = windreamConnection.oWMSession.GetWMObjectByPath(WMEntity.WMEntityDocument, wmPath);
            if (oDoc == null)
                return true;
            if (oDoc.IsEditableFor(31) && oDoc.LockFor(31))
            {
                try
                {
                    var objectType = windreamConnection.oWMSession.GetAllObjects(WMEntity.WMEntityObjectType).Cast<WMObject>()
                        .FirstOrDefault(t => t.aName == cmbWMObjectType.Text);
                    if (objectType != null)
                        oDoc.aObjectType = objectType;

                    var attributes = windreamConnection.oWMSession.GetAllObjects(WMEntity.WMEntityAttribute).Cast<WMObject>().ToList();
                    foreach (DataRow row in _dataTableMapping.Rows)
                    {
                        var column = row["windream"] as string;
                        var content = row["Inhalt"] as string;
                        var attribute = attributes.FirstOrDefault(a => (string)a.GetVariableValue("szColumnName") == column);
                        if (attribute != null && !string.IsNullOrEmpty(content))
                            oDoc.SetVariableValue(column, ToIndexValue((int)attribute.GetVariableValue("dwAttrType"), content));
                    }
                    oDoc.Save();
                }
                finally
                {
                    oDoc.unlock();
                }
            }

            if (_delAfterCopy)
                File.Delete(file);
            _countDocs++;
            return _limitDocs == 0 || _countDocs < _limitDocs;
        }

        /// <summary>
        /// The grid text as a value of the attribute's type (dwAttrType: 2 integer, 3 float, 4 bool,
        /// 5/7/9 date, 8 currency, otherwise text). Text that does not parse throws and stops the run.
        /// </summary>
        static object ToIndexValue(int attrType, string content)
        {
            switch (attrType)
            {
                case 2: return int.Parse(content);
                case 3:
                case 8: return float.Parse(content);
                case 4: return bool.Parse(content);
                case 5:
                case 7:
                case 9: return DateTime.Parse(content);
                default: return content;
            }
        }
    }
}
