/*
 * Result container for RAM calls, extending APIResponse. It carries a token, one list per entity
 * type (each created empty, so callers can add without null checks), single-entity slots, and
 * untyped ResponseObject and ResponseObjects. DeteleRAM fills only ResponseObject, with the raw
 * response body.
 */
using SelreNex.LanvaRia.Libraries.RAM.Entities;
using System.Collections.Generic;


namespace LanvaRia.Libraries
{
    public class RAMAPIResponse : APIResponse
    {
        public SelreNex.LanvaRia.Libraries.RAM.Entities.Token Token { get; set; }

        public List<SelreNex.LanvaRia.Libraries.RAM.Entities.Product> Products { get; set; } = new List<SelreNex.LanvaRia.Libraries.RAM.Entities.Product>();
        public List<SelreNex.LanvaRia.Libraries.RAM.Entities.Equipment> Equipments { get; set; } = new List<SelreNex.LanvaRia.Libraries.RAM.Entities.Equipment>();
        public List<SelreNex.LanvaRia.Libraries.RAM.Entities.Client> Clients { get; set; } = new List<SelreNex.LanvaRia.Libraries.RAM.Entities.Client>();
        public List<SelreNex.LanvaRia.Libraries.RAM.Entities.Contract> Contracts { get; set; } = new List<SelreNex.LanvaRia.Libraries.RAM.Entities.Contract>();
        public List<SelreNex.LanvaRia.Libraries.RAM.Entities.Booking> Bookings { get; set; } = new List<SelreNex.LanvaRia.Libraries.RAM.Entities.Booking>();
        /// <summary>
        /// Unlike its neighbours this is a public field, not a property, so code that reflects over
        /// properties alone will not see it.
        /// </summary>
        public List<SelreNex.LanvaRia.Libraries.RAM.Entities.ContactPerson> ContactPersons = new List<SelreNex.LanvaRia.Libraries.RAM.Entities.ContactPerson>();
        public List<object> ResponseObjects { get; set; } = new List<object>();

        public SelreNex.LanvaRia.Libraries.RAM.Entities.Product Product { get; set; }
        public SelreNex.LanvaRia.Libraries.RAM.Entities.Equipment Equipment { get; set; }
        public SelreNex.LanvaRia.Libraries.RAM.Entities.Client Client { get; set; }
        public SelreNex.LanvaRia.Libraries.RAM.Entities.Contract Contract { get; set; }
        public SelreNex.LanvaRia.Libraries.RAM.Entities.Booking Booking { get; set; }
        public SelreNex.LanvaRia.Libraries.RAM.Entities.ContactPerson ContactPerson { get; set; }
        /// <summary>
        /// Holds whatever a call stored; after a RAM delete it is the response content as a string.
        /// </summary>
        public object ResponseObject { get; set; }

    }


}
