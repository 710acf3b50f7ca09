/*
 * Declares an empty internal class, visible only inside this assembly.
 */
using LanvaRia.Libraries;
using Newtonsoft.Json;

namespace LanvaRia.Libraries.RapidMail
{
    class Forms
    {

    }
}
