/*
 * Tests ClassFilterEvaluator, which parses a DevExpress criteria string and decides whether an
 * object's properties fit it. Test objects come from the ObjectData store. The custom function
 * registry of CriteriaOperator is static, so the rewrite test registers the nominal diameter
 * function and unregisters it in finally.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using FenroNor.DevExpressUtils;
using Xunit;

namespace FenroNor.Tests.Part002
{
    /// <summary>Class filters: a criteria string that decides which objects of a class take part.</summary>
    public class ClassFilterTests
    {
        /// <summary>The nominal diameter comparison that the plug-ins register for the rewritten filters.</summary>
        private sealed class NominalDiameterOperator : ICustomFunctionOperator
        {
            public string Name => ClassFilterEvaluator.SpecialNominalDiameterOperator;
            public Type ResultType(params Type[] operands) => typeof(bool);
            /// <summary>
            /// Operands arrive as (left, operator text, right), the shape that comparisons are
            /// rewritten into. For example, Size 6.0 with '&gt;' and 4 gives 6 &gt; 4, true. Any
            /// operator text not listed falls back to equality.
            /// </summary>
            public object Evaluate(params object[] operands)
            {
                double left = Convert.ToDouble(operands[0]), right = Convert.ToDouble(operands[2]);
                switch ((string)operands[1])
                {
                    case ">": return left > right;
                    case "<": return left < right;
                    case ">=": return left >= right;
                    case "<=": return left <= right;
                    case "!=": return left != right;
                    default: return left == right;
                }
            }
        }

        [Fact]
        public void KeepsTheObjectsThatFitTheFilter()
        {
            var data = new ObjectData();
            var match = data.Add(1, new Dictionary<string, object> { ["Spec"] = "CS150", ["Service"] = "Steam" });
            var otherSpec = data.Add(2, new Dictionary<string, object> { ["Spec"] = "SS300", ["Service"] = "Steam" });
            var noService = data.Add(3, new Dictionary<string, object> { ["Spec"] = "CS150" });

            // noService fails because ObjectData reports a missing Service as null, which the Is
            // Null test rejects.
            var filter = new ClassFilterEvaluator("[Spec] = 'CS150' And Not [Service] Is Null And StartsWith([Service], 'St')");

            Assert.True(filter.Fit(match));
            Assert.False(filter.Fit(otherSpec));
            Assert.False(filter.Fit(noService));
            Assert.NotNull(filter.Group);
        }

        [Fact]
        public void ComparisonsAreRewrittenToTheNominalDiameterOperator()
        {
            var function = new NominalDiameterOperator();
            CriteriaOperator.RegisterCustomFunction(function);
            try
            {
                var data = new ObjectData();
                var filter = new ClassFilterEvaluator("[Size] > 4 And [Spec] = 'CS150'");

                // Only the numeric comparison on Size is rewritten into the registered function;
                // the Spec equality stays as written.
                Assert.Contains("PTNominalDiameterOperator([Size], '>', 4)", filter.Evaluator.Criteria.ToString());
                Assert.True(filter.Fit(data.Add(1, new Dictionary<string, object> { ["Size"] = 6.0, ["Spec"] = "CS150" })));
                // Size 3.0 gives 3 > 4, false, so the And fails although Spec matches.
                Assert.False(filter.Fit(data.Add(2, new Dictionary<string, object> { ["Size"] = 3.0, ["Spec"] = "CS150" })));
            }
            finally
            {
                CriteriaOperator.UnregisterCustomFunction(function);
            }
        }

        [Fact]
        public void AnInvalidFilterLeavesNoEvaluator()
        {
            // The doubled '=' does not parse. The constructor does not throw: it leaves Evaluator
            // and Operator null and keeps the raw filter text.
            var filter = new ClassFilterEvaluator("[Spec] = = 'CS150'");

            Assert.Null(filter.Evaluator);
            Assert.Null(filter.Operator);
            Assert.Equal("[Spec] = = 'CS150'", filter.Filter);
        }
    }
}
