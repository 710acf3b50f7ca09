/*
 * Integer identifier constants grouped by name prefix: AIS_CTRL_ID_STR_, WM_MODULE_ID_ and
 * WMOBRWS_. The class declares no access modifier, so it is internal and only code in the same
 * assembly can reference it. Because each value is const, it is copied into calling code at
 * compile time, so changing one requires recompiling every caller.
 */
namespace WM_CtrlDataId
{
    class WM_CtrlDataId
    {
        public const int AIS_CTRL_ID_STR_PRODUCT_CURRENTVERSION = 0x10020002;
        public const int AIS_CTRL_ID_STR_PRODUCT_PRODUCT = 0x10020003;
        public const int AIS_CTRL_ID_STR_PRODUCT_SETUPBUILDNO = 0x10020004;
        public const int AIS_CTRL_ID_STR_PRODUCT_SERVICEPACK = 0x10020005;
        public const int AIS_CTRL_ID_STR_PRODUCT_PRODUCT1 = 0x10020006;
        public const int AIS_CTRL_ID_STR_PRODUCT_SETUPBUILDNO1 = 0x10020007;
        public const int AIS_CTRL_ID_STR_PRODUCT_SERVICEPACK1 = 0x10020008;
        public const int AIS_CTRL_ID_STR_FSD_DRIVELETTER = 0x10040003;
        public const int AIS_CTRL_ID_STR_FSD_DRIVELETTEREX = 0x14040008;
        public const int AIS_CTRL_ID_STR_COMMONFILES_APPPATH = 0x10050002;
        public const int AIS_CTRL_ID_STR_COMMONFILES_SCRIPTDIR = 0x14050005;
        public const int AIS_CTRL_ID_STR_COMMONFILES_GLOBALSCRIPTDIR = 0x14050007;
        public const int AIS_CTRL_ID_STR_LICENSE_NAME = 0x140B0002;
        public const int AIS_CTRL_ID_STR_LICENSE_COMPANY = 0x140B0003;
        public const int AIS_CTRL_ID_STR_LICENSE_DEPARTMENT = 0x140B0004;
        public const int AIS_CTRL_ID_STR_LICENSE_KEY = 0x140B0007;
        /// <summary>
        /// All twenty values in this class are distinct, so none can collide with another as a
        /// switch case label.
        /// </summary>
        public const int WM_MODULE_ID_DOCTYPEEDITOR_LIC = 0x1000004;
        public const int WM_MODULE_ID_INDEXSERVICE = 0x00000003;
        public const int WMOBRWS_CURRENTALIAS_TYPE = 0x00000010;
        public const int WMOBRWS_VFSALIAS_TYPE = 0x00000020;
    }
}
