/*
 * JSON reply read by cls_LicenseManager.checkForUpdate: a check result and an optional new license
 * code.
 */
namespace SelreNex
{
    public class LizenzResponse
    {
        public string checkresult { get; set; }
        public string license { get; set; }
    }
}
