// Stand-in for DevExpress XPO: the parameter values of a direct SQL statement.
using System.Collections.Generic;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo.DB
{
    public class QueryParameterCollection : List<OperandValue>
    {
        /// <summary>
        /// Adds an OperandValue as it is and wraps any other value (Guid, string, int ...).
        /// </summary>
        public void Add(object value)
        {
            base.Add(value as OperandValue ?? new OperandValue(value));
        }
    }
}
