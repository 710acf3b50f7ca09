// Example: prints a Rapidmail account's recipient lists and each list's recipients through SelreNex's request classes.
using System;
using System.Collections.Generic;
using LanvaRia.Communications;
using LanvaRia.Libraries;
using LanvaRia.Libraries.RapidMail;

namespace RapidmailLists
{
    internal static class Program
    {
        // Usage: RapidmailLists.exe <baseUrl> <user> <password>; the base URL has no trailing "/" (the client appends "/v1").
        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Aufruf: RapidmailLists.exe <baseUrl> <user> <password>");
                return 2;
            }
            GetRequest get = new GetRequest(args[0], args[1], args[2]);
            List<RecipientListReceive> lists = get.GetRecipientslists<RapidMailAPIResponse>().recipientListReceives;
            if (lists.Count == 0)
            {
                // The client reports a refused login (and a failed call) as no lists.
                Console.WriteLine("Keine Empfängerlisten (oder Anmeldung abgewiesen).");
                return 1;
            }
            foreach (RecipientListReceive list in lists)
            {
                Console.WriteLine($"Liste {list.id}: {list.Name}");
                List<APIParameters> parameters = new List<APIParameters> { new RapidMailParameters(RapidMailParameters.recipientlist_id, list.id) };
                foreach (RecipientReceive recipient in get.GetALLRecipients(parameters, null).recipientReceives)
                {
                    Console.WriteLine($"  {recipient.id}  {recipient.email}  {recipient.firstname} {recipient.lastname}");
                }
            }
            return 0;
        }
    }
}
