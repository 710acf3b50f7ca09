/*
 * Declares an empty internal class with no members or behavior.
 */
namespace SelreNex
{
    class CL_Hilfsklassen
    {
    }
}
