/*
 * The static fields are set on first use of the class, fetching the "Alignment" language string
 * and wrapping it in a constant expression. oo shows that expression's text in a message box and
 * then returns it.
 */
using System.Linq.Expressions;
using System.Windows.Forms;



namespace SelreNex
{
    public class tests
    {
        public static string _test = CL_Functions.getLanguageString("Alignment");

        public static System.Linq.Expressions.Expression ex = System.Linq.Expressions.Expression.Constant(_test);
        public static string oo()
        {
            MessageBox.Show(ex.ToString());
            return ex.ToString();
        }
    }


}
