/*
 * Groups comparison expressions with untyped logical sub-expressions and operator code, which stay
 * uninterpreted here.
 */
using System.Collections.Generic;
namespace TalroNor.CORE.Models.PurchaseCerts
{
    public class RedemptionCriteria
    {
        public List<ComparisonExpression> comparisonExpressions { get; set; }
        public List<object> logicalExpressions { get; set; }
        public object logicalOperatorCode { get; set; }
    }
}
