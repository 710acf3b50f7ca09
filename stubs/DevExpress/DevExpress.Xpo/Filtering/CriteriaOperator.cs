// Stand-in for DevExpress XPO (DevExpress.Data.Filtering): criteria of the form "[Property] op ?" joined by AND.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        /// <summary>
        /// Only single comparisons joined by AND are accepted here; XPO's parser also handles OR,
        /// NOT, parentheses, functions and more literal forms, and it reports bad input with its
        /// own parser exception, not FormatException.
        /// </summary>
        private static readonly Regex Comparison = new Regex(
            @"^\s*\[(?<property>[^\]]+)\]\s*(?<op>=|==|<>|!=|>=|<=|>|<)\s*(?<value>\?|'(?:[^']|'')*'|-?\d+(?:\.\d+)?)\s*$",
            RegexOptions.CultureInvariant);

        /// <summary>
        /// Parses comparisons like "[PropertyName]=?" joined by AND; each "?" takes the next
        /// parameter, literals may be 'text' or numbers.
        /// </summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            var operands = new List<CriteriaOperator>();
            int parameterIndex = 0;
            // XPO's Parse returns null for null or empty criteria; here they split into one empty
            // part that fails the match and throws FormatException.
            foreach (string part in Regex.Split(criteria ?? "", @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                Match match = Comparison.Match(part);
                if (!match.Success)
                    throw new FormatException("Unsupported criteria: " + criteria);

                string text = match.Groups["value"].Value;
                object value;
                if (text == "?")
                {
                    if (parameters == null || parameterIndex >= parameters.Length)
                        throw new FormatException("Missing parameter for criteria: " + criteria);
                    value = parameters[parameterIndex++];
                }
                else if (text.StartsWith("'", StringComparison.Ordinal))
                {
                    value = text.Substring(1, text.Length - 2).Replace("''", "'");
                }
                else
                {
                    // XPO's criteria language reads a literal such as 1.5 as a double and needs an
                    // m suffix for decimal, while this stub makes it a decimal.
                    value = text.Contains(".") ? (object)decimal.Parse(text, CultureInfo.InvariantCulture) : int.Parse(text, CultureInfo.InvariantCulture);
                }

                operands.Add(new BinaryOperator(new OperandProperty(match.Groups["property"].Value),
                    value as OperandValue ?? new OperandValue(value), ToOperatorType(match.Groups["op"].Value)));
            }
            return operands.Count == 1 ? operands[0] : new GroupOperator(operands.ToArray());
        }

        private static BinaryOperatorType ToOperatorType(string op)
        {
            switch (op)
            {
                case "<>":
                case "!=":
                    return BinaryOperatorType.NotEqual;
                case ">":
                    return BinaryOperatorType.Greater;
                case "<":
                    return BinaryOperatorType.Less;
                case ">=":
                    return BinaryOperatorType.GreaterOrEqual;
                case "<=":
                    return BinaryOperatorType.LessOrEqual;
                default:
                    return BinaryOperatorType.Equal;
            }
        }

        /// <summary>
        /// The criteria as an SQL condition; values are appended to parameters and referenced as
        /// @p0, @p1 ... in that order.
        /// </summary>
        internal abstract string ToSql(Func<string, string> columnOf, List<object> parameters);
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue()
        {
        }

        public OperandValue(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        internal override string ToSql(Func<string, string> columnOf, List<object> parameters)
        {
            parameters.Add(Value);
            return "@p" + (parameters.Count - 1).ToString(CultureInfo.InvariantCulture);
        }
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }

        internal override string ToSql(Func<string, string> columnOf, List<object> parameters)
        {
            return "[" + columnOf(PropertyName) + "]";
        }
    }

    /// <summary>
    /// XPO's enum also has arithmetic and bitwise members; this stub keeps six comparisons, and
    /// their order must match the ops array in BinaryOperator.ToSql.
    /// </summary>
    public enum BinaryOperatorType
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        GreaterOrEqual,
        LessOrEqual
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType operatorType)
        {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
            OperatorType = operatorType;
        }

        public CriteriaOperator LeftOperand { get; }
        public CriteriaOperator RightOperand { get; }
        public BinaryOperatorType OperatorType { get; }

        internal override string ToSql(Func<string, string> columnOf, List<object> parameters)
        {
            string left = LeftOperand.ToSql(columnOf, parameters);
            if (RightOperand is OperandValue value && value.Value == null)
            {
                if (OperatorType == BinaryOperatorType.Equal)
                    return left + " IS NULL";
                if (OperatorType == BinaryOperatorType.NotEqual)
                    return left + " IS NOT NULL";
            }
            string[] ops = { "=", "<>", ">", "<", ">=", "<=" };
            return left + " " + ops[(int)OperatorType] + " " + RightOperand.ToSql(columnOf, parameters);
        }
    }

    /// <summary>
    /// Operands are always joined by AND here, while XPO's GroupOperator also takes a group type
    /// for OR.
    /// </summary>
    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(params CriteriaOperator[] operands)
        {
            Operands = operands.ToList();
        }

        public List<CriteriaOperator> Operands { get; }

        internal override string ToSql(Func<string, string> columnOf, List<object> parameters)
        {
            return string.Join(" AND ", Operands.Select(o => "(" + o.ToSql(columnOf, parameters) + ")"));
        }
    }
}
