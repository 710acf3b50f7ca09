// Stand-in for the host CRM's API (Cobra.Common.Database): a contact type of the system database.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DevExpress.Xpo;

namespace Cobra.Common.Database
{
    /// <summary>
    /// Table ContactTypes: ID (identity), DisplayName, ShortName, IconImage (PNG bytes), IsEnable.
    /// </summary>
    [Persistent("ContactTypes")]
    public class ContactType : XPLiteObject
    {
        private byte[] imageBytes;
        private Bitmap image;

        public ContactType(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public int ID => GetColumnValue<int>("ID");

        public string DisplayName
        {
            get => GetColumnValue<string>("DisplayName");
            set => SetMemberValue("DisplayName", value);
        }

        public string ShortName
        {
            get => GetColumnValue<string>("ShortName");
            set => SetMemberValue("ShortName", value);
        }

        public bool IsEnable
        {
            get => GetColumnValue<bool>("IsEnable");
            set => SetMemberValue("IsEnable", value);
        }

        /// <summary>
        /// The icon, stored as PNG in IconImage.
        /// </summary>
        public Bitmap TypeImage
        {
            get
            {
                var bytes = GetMemberValue("IconImage") as byte[];
                if (!ReferenceEquals(bytes, imageBytes))
                {
                    imageBytes = bytes;
                    image = bytes == null || bytes.Length == 0 ? null : new Bitmap(new MemoryStream(bytes));
                }
                return image;
            }
            set
            {
                byte[] bytes = null;
                if (value != null)
                {
                    using (var stream = new MemoryStream())
                    {
                        value.Save(stream, ImageFormat.Png);
                        bytes = stream.ToArray();
                    }
                }
                SetMemberValue("IconImage", bytes);
                imageBytes = bytes;
                image = value;
            }
        }
    }
}
