/*
 * Declares an empty public RapidMail class that holds no data.
 */
namespace LanvaRia.Libraries.RapidMail
{
    public class Blacklist
    {
    }
}
