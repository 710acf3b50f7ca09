/*
 * Extends Account with client credentials, an access token, its expiry date and a structure ID.
 */
using SelreNex.LanvaRia.Libraries.RAM.Entities;

using System;

namespace SelreNex.Entities.RAM
{
    public class RamAccount : Account
    {
        public string ClientId {  get; set; }
        public string ClientSecret {  get; set; }
        public DateTime? TokenExpireDate {  get; set; }
        public Token Token { get; set; }
        public string StructureID {  get; set; }
    }
}
