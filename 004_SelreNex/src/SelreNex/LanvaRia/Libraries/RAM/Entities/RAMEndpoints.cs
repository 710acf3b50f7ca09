/*
 * Holds relative resource paths and two absolute base URLs as public static strings. Because none
 * is const or readonly, any code can reassign them, and a change applies across the whole process.
 */
namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public class RAMEndpoints
	{
		public RAMEndpoints()
		{
		}
		public static string auth = "oauth2/token";

		public static string booking = "booking-management/bookings";

		public static string extrenal = "external-id";

		public static string product = "product-management/products";

		public static string equipment  = "equipment-management/equipments";

		public static string client = "client-management/clients";

		public static string contract = "contract-management/contracts";
		
		public static string brand = "equipment-management/brands";
		public static string model = "equipment-management/models";

		public static string contactPerson = "contact-persons"; 

		/// <summary>
		/// The resource paths have no leading slash and the base URLs end in one, so joining the
		/// master-data base with product by plain concatenation gives exactly one separator between
		/// them.
		/// </summary>
		public static string BASEURLMASTERDATA = "https://integration-api.ram.syniotec.com/master-data/v1/";
		public static string AUTHBASEURL = "https://ram-integration-api.auth.eu-central-1.amazoncognito.com/";

	}
}
