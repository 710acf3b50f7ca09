namespace SelreNex.Languages {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Messages_de {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Messages_de() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelreNex.Languages.Messages_de", typeof(Messages_de).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenfallsuchen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Abbrechen {
            get {
                return ResourceManager.GetString("Abbrechen", resourceCulture);
            }
        }
        
        public static string Add2Query {
            get {
                return ResourceManager.GetString("Add2Query", resourceCulture);
            }
        }
        
        public static string AddAddress {
            get {
                return ResourceManager.GetString("AddAddress", resourceCulture);
            }
        }
        
        public static string AddOns {
            get {
                return ResourceManager.GetString("AddOns", resourceCulture);
            }
        }
        
        public static string Aggregatstyp {
            get {
                return ResourceManager.GetString("Aggregatstyp", resourceCulture);
            }
        }
        
        public static string Alignment {
            get {
                return ResourceManager.GetString("Alignment", resourceCulture);
            }
        }
        
        public static string AlternativeBez {
            get {
                return ResourceManager.GetString("AlternativeBez", resourceCulture);
            }
        }
        
        public static string AngezeigteSpalten {
            get {
                return ResourceManager.GetString("AngezeigteSpalten", resourceCulture);
            }
        }
        
        public static string Anzahl {
            get {
                return ResourceManager.GetString("Anzahl", resourceCulture);
            }
        }
        
        public static string Beziehungsfeld {
            get {
                return ResourceManager.GetString("Beziehungsfeld", resourceCulture);
            }
        }
        
        public static string Center {
            get {
                return ResourceManager.GetString("Center", resourceCulture);
            }
        }
        
        public static string ChooseAddress {
            get {
                return ResourceManager.GetString("ChooseAddress", resourceCulture);
            }
        }
        
        public static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        public static string close {
            get {
                return ResourceManager.GetString("close", resourceCulture);
            }
        }
        
        public static string cobraClients {
            get {
                return ResourceManager.GetString("cobraClients", resourceCulture);
            }
        }
        
        public static string cobraClients_Text {
            get {
                return ResourceManager.GetString("cobraClients_Text", resourceCulture);
            }
        }
        
        public static string cobraUsers {
            get {
                return ResourceManager.GetString("cobraUsers", resourceCulture);
            }
        }
        
        public static string cobraUsers_Text {
            get {
                return ResourceManager.GetString("cobraUsers_Text", resourceCulture);
            }
        }
        
        public static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        public static string DefaultAddress {
            get {
                return ResourceManager.GetString("DefaultAddress", resourceCulture);
            }
        }
        
        public static string DescAggregate {
            get {
                return ResourceManager.GetString("DescAggregate", resourceCulture);
            }
        }
        
        public static string DescAlignment {
            get {
                return ResourceManager.GetString("DescAlignment", resourceCulture);
            }
        }
        
        public static string DescAltName {
            get {
                return ResourceManager.GetString("DescAltName", resourceCulture);
            }
        }
        
        public static string DescFormat {
            get {
                return ResourceManager.GetString("DescFormat", resourceCulture);
            }
        }
        
        public static string DescGroupFormat {
            get {
                return ResourceManager.GetString("DescGroupFormat", resourceCulture);
            }
        }
        
        public static string DisplaySubCompanies {
            get {
                return ResourceManager.GetString("DisplaySubCompanies", resourceCulture);
            }
        }
        
        public static string Durchschnitt {
            get {
                return ResourceManager.GetString("Durchschnitt", resourceCulture);
            }
        }
        
        public static string Error_AddressNotFound {
            get {
                return ResourceManager.GetString("Error_AddressNotFound", resourceCulture);
            }
        }
        
        public static string Error_CreateTable_Text {
            get {
                return ResourceManager.GetString("Error_CreateTable_Text", resourceCulture);
            }
        }
        
        public static string Error_CreateTable_Title {
            get {
                return ResourceManager.GetString("Error_CreateTable_Title", resourceCulture);
            }
        }
        
        public static string Far {
            get {
                return ResourceManager.GetString("Far", resourceCulture);
            }
        }
        
        public static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        public static string GeocodeAdr {
            get {
                return ResourceManager.GetString("GeocodeAdr", resourceCulture);
            }
        }
        
        public static string GeocodeRestAdr {
            get {
                return ResourceManager.GetString("GeocodeRestAdr", resourceCulture);
            }
        }
        
        public static string Geocoding {
            get {
                return ResourceManager.GetString("Geocoding", resourceCulture);
            }
        }
        
        public static string GeoTools {
            get {
                return ResourceManager.GetString("GeoTools", resourceCulture);
            }
        }
        
        public static string GoToAddress {
            get {
                return ResourceManager.GetString("GoToAddress", resourceCulture);
            }
        }
        
        public static string GroupFormat {
            get {
                return ResourceManager.GetString("GroupFormat", resourceCulture);
            }
        }
        
        public static string HideSubCompanies {
            get {
                return ResourceManager.GetString("HideSubCompanies", resourceCulture);
            }
        }
        
        public static string KarteMaxRequests {
            get {
                return ResourceManager.GetString("KarteMaxRequests", resourceCulture);
            }
        }
        
        public static string KarteNichtKonfiguriert {
            get {
                return ResourceManager.GetString("KarteNichtKonfiguriert", resourceCulture);
            }
        }
        
        public static string KarteNoValidAddress {
            get {
                return ResourceManager.GetString("KarteNoValidAddress", resourceCulture);
            }
        }
        
        public static string KarteOeffnen {
            get {
                return ResourceManager.GetString("KarteOeffnen", resourceCulture);
            }
        }
        
        public static string KarteOeffnen_Text {
            get {
                return ResourceManager.GetString("KarteOeffnen_Text", resourceCulture);
            }
        }
        
        public static string KarteOrtNotFound {
            get {
                return ResourceManager.GetString("KarteOrtNotFound", resourceCulture);
            }
        }
        
        public static string KarteUngueltigesAdressformat {
            get {
                return ResourceManager.GetString("KarteUngueltigesAdressformat", resourceCulture);
            }
        }
        
        public static string Keine {
            get {
                return ResourceManager.GetString("Keine", resourceCulture);
            }
        }
        
        public static string Konfiguration {
            get {
                return ResourceManager.GetString("Konfiguration", resourceCulture);
            }
        }
        
        public static string Konzernstruktur {
            get {
                return ResourceManager.GetString("Konzernstruktur", resourceCulture);
            }
        }
        
        public static string Konzernstruktur_Text {
            get {
                return ResourceManager.GetString("Konzernstruktur_Text", resourceCulture);
            }
        }
        
        public static string license_not_valid {
            get {
                return ResourceManager.GetString("license_not_valid", resourceCulture);
            }
        }
        
        public static string license_updated {
            get {
                return ResourceManager.GetString("license_updated", resourceCulture);
            }
        }
        
        public static string LicenseStatus_Activated {
            get {
                return ResourceManager.GetString("LicenseStatus_Activated", resourceCulture);
            }
        }
        
        public static string LicenseStatus_Expired {
            get {
                return ResourceManager.GetString("LicenseStatus_Expired", resourceCulture);
            }
        }
        
        public static string LicenseStatus_NotLicensed {
            get {
                return ResourceManager.GetString("LicenseStatus_NotLicensed", resourceCulture);
            }
        }
        
        public static string LicenseStatus_NotValid {
            get {
                return ResourceManager.GetString("LicenseStatus_NotValid", resourceCulture);
            }
        }
        
        public static string Lizenzaktivierung {
            get {
                return ResourceManager.GetString("Lizenzaktivierung", resourceCulture);
            }
        }
        
        public static string Lizenzaktivierung_Text {
            get {
                return ResourceManager.GetString("Lizenzaktivierung_Text", resourceCulture);
            }
        }
        
        public static string Lizenzdaten {
            get {
                return ResourceManager.GetString("Lizenzdaten", resourceCulture);
            }
        }
        
        public static string Maximal {
            get {
                return ResourceManager.GetString("Maximal", resourceCulture);
            }
        }
        
        public static string Minimal {
            get {
                return ResourceManager.GetString("Minimal", resourceCulture);
            }
        }
        
        public static string Nachfolger {
            get {
                return ResourceManager.GetString("Nachfolger", resourceCulture);
            }
        }
        
        public static string Near {
            get {
                return ResourceManager.GetString("Near", resourceCulture);
            }
        }
        
        public static string NewQuery {
            get {
                return ResourceManager.GetString("NewQuery", resourceCulture);
            }
        }
        
        public static string not_licensed {
            get {
                return ResourceManager.GetString("not_licensed", resourceCulture);
            }
        }
        
        public static string Query {
            get {
                return ResourceManager.GetString("Query", resourceCulture);
            }
        }
        
        public static string QueryinQeury {
            get {
                return ResourceManager.GetString("QueryinQeury", resourceCulture);
            }
        }
        
        public static string QueryToolTip {
            get {
                return ResourceManager.GetString("QueryToolTip", resourceCulture);
            }
        }
        
        public static string readText {
            get {
                return ResourceManager.GetString("readText", resourceCulture);
            }
        }
        
        public static string RemoveFromQuery {
            get {
                return ResourceManager.GetString("RemoveFromQuery", resourceCulture);
            }
        }
        
        public static string Rollen_bereitsVerbunden {
            get {
                return ResourceManager.GetString("Rollen_bereitsVerbunden", resourceCulture);
            }
        }
        
        public static string Rollen_PersonenVerbinden {
            get {
                return ResourceManager.GetString("Rollen_PersonenVerbinden", resourceCulture);
            }
        }
        
        public static string Rollen_PersonLoesen {
            get {
                return ResourceManager.GetString("Rollen_PersonLoesen", resourceCulture);
            }
        }
        
        public static string Rollen_VerbindenMit {
            get {
                return ResourceManager.GetString("Rollen_VerbindenMit", resourceCulture);
            }
        }
        
        public static string Rollen_ZweitePersonenWaehlen {
            get {
                return ResourceManager.GetString("Rollen_ZweitePersonenWaehlen", resourceCulture);
            }
        }
        
        public static string RouteCalcFailed {
            get {
                return ResourceManager.GetString("RouteCalcFailed", resourceCulture);
            }
        }
        
        public static string ShowHideFooter {
            get {
                return ResourceManager.GetString("ShowHideFooter", resourceCulture);
            }
        }
        
        public static string sourceLanguage {
            get {
                return ResourceManager.GetString("sourceLanguage", resourceCulture);
            }
        }
        
        public static string Spalteneigenschaften {
            get {
                return ResourceManager.GetString("Spalteneigenschaften", resourceCulture);
            }
        }
        
        public static string Speichern {
            get {
                return ResourceManager.GetString("Speichern", resourceCulture);
            }
        }
        
        public static string Sprachen {
            get {
                return ResourceManager.GetString("Sprachen", resourceCulture);
            }
        }
        
        public static string Sprachen_Text {
            get {
                return ResourceManager.GetString("Sprachen_Text", resourceCulture);
            }
        }
        
        public static string SQLInfo {
            get {
                return ResourceManager.GetString("SQLInfo", resourceCulture);
            }
        }
        
        public static string SQLInfo_Text {
            get {
                return ResourceManager.GetString("SQLInfo_Text", resourceCulture);
            }
        }
        
        public static string SQLQuery {
            get {
                return ResourceManager.GetString("SQLQuery", resourceCulture);
            }
        }
        
        public static string SQLQuery_Text {
            get {
                return ResourceManager.GetString("SQLQuery_Text", resourceCulture);
            }
        }
        
        public static string SQLTools {
            get {
                return ResourceManager.GetString("SQLTools", resourceCulture);
            }
        }
        
        public static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        public static string Summe {
            get {
                return ResourceManager.GetString("Summe", resourceCulture);
            }
        }
        
        public static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        public static string SystemInfo {
            get {
                return ResourceManager.GetString("SystemInfo", resourceCulture);
            }
        }
        
        public static string SystemInfo_Text {
            get {
                return ResourceManager.GetString("SystemInfo_Text", resourceCulture);
            }
        }
        
        public static string targetLanguage {
            get {
                return ResourceManager.GetString("targetLanguage", resourceCulture);
            }
        }
        
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        public static string translate {
            get {
                return ResourceManager.GetString("translate", resourceCulture);
            }
        }
        
        public static string Translator {
            get {
                return ResourceManager.GetString("Translator", resourceCulture);
            }
        }
        
        public static string Translator_Text {
            get {
                return ResourceManager.GetString("Translator_Text", resourceCulture);
            }
        }
        
        public static string TurnoverCurrent {
            get {
                return ResourceManager.GetString("TurnoverCurrent", resourceCulture);
            }
        }
        
        public static string TurnoverPlanned {
            get {
                return ResourceManager.GetString("TurnoverPlanned", resourceCulture);
            }
        }
        
        public static string TurnoverPrevious {
            get {
                return ResourceManager.GetString("TurnoverPrevious", resourceCulture);
            }
        }
        
        public static string VerfügbareSpalten {
            get {
                return ResourceManager.GetString("VerfügbareSpalten", resourceCulture);
            }
        }
        
        public static string WindowsSystemInfo {
            get {
                return ResourceManager.GetString("WindowsSystemInfo", resourceCulture);
            }
        }
        
        public static string WindowsSystemInfo_Text {
            get {
                return ResourceManager.GetString("WindowsSystemInfo_Text", resourceCulture);
            }
        }
        
        public static string windreamConfigInvalid {
            get {
                return ResourceManager.GetString("windreamConfigInvalid", resourceCulture);
            }
        }
        
        public static string windreamConfigMissing {
            get {
                return ResourceManager.GetString("windreamConfigMissing", resourceCulture);
            }
        }
        
        public static string windreamIndexesFailed {
            get {
                return ResourceManager.GetString("windreamIndexesFailed", resourceCulture);
            }
        }
        
        public static string windreamLoginFailed {
            get {
                return ResourceManager.GetString("windreamLoginFailed", resourceCulture);
            }
        }
        
        public static string windreamNoInstance {
            get {
                return ResourceManager.GetString("windreamNoInstance", resourceCulture);
            }
        }
        
        public static string windreamSystemInfo {
            get {
                return ResourceManager.GetString("windreamSystemInfo", resourceCulture);
            }
        }
        
        public static string Zip {
            get {
                return ResourceManager.GetString("Zip", resourceCulture);
            }
        }
        
        public static string Zusatzfunktionen {
            get {
                return ResourceManager.GetString("Zusatzfunktionen", resourceCulture);
            }
        }
    }
}
