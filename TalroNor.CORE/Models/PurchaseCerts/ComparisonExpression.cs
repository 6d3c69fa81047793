/*
 * A single test that names a field code, an operator code and a list of string values.
 */
using System.Collections.Generic;
namespace TalroNor.CORE.Models.PurchaseCerts
{
    public class ComparisonExpression
    {
        public string fieldCode { get; set; }
        public string comparisonOperatorCode { get; set; }
        public List<string> values { get; set; }
    }
}
