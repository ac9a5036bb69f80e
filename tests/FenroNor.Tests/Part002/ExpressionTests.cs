/*
 * Tests the calculated column evaluator and the editor and panel used to write such expressions.
 * Row keys join the category and the property name, so Size in category Pipe is Pipe_Size, while
 * Spec, which has no category, stays Spec. The tests cover evaluation, finding the columns an
 * expression uses, and refusing bad syntax. They also cover the IgnoreException comment, which
 * turns named exceptions into null, and the mapping between column names and display names.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using FenroNor.DevExpressUtils;
using FenroNor.ElriTor;
using Xunit;

namespace FenroNor.Tests.Part002
{
    /// <summary>Calculated columns: an expression over the properties of one row.</summary>
    public class ExpressionTests
    {
        /// <summary>
        /// Size and Tag carry Pipe as their third argument and appear in rows as Pipe_Size and
        /// Pipe_Tag; Spec has null there and appears as plain Spec.
        /// </summary>
        private static readonly List<CategorizedProperty> PipeProperties = new List<CategorizedProperty>
        {
            new CategorizedProperty("Size", "Size", "Pipe", null, true, typeof(double)),
            new CategorizedProperty("Tag", "Tag", "Pipe", null, true, typeof(string)),
            new CategorizedProperty("Spec", "Spec", null, null, true, typeof(string)),
        };

        private static RowAccessor Row(double size, string tag, string spec) =>
            new RowAccessor(new Dictionary<string, object> { ["Pipe_Size"] = size, ["Pipe_Tag"] = tag, ["Spec"] = spec });

        [Fact]
        public void EvaluatesTheExpressionOverEachRow()
        {
            // The trailing block comment is accepted and has no effect on the result.
            var evaluator = new CalculatedExpressionEvaluator(PipeProperties, "Iif([Pipe_Size] > 4, [Pipe_Tag] + '-' + Upper([Spec]), 'small') /* width */");

            // Size 6 > 4, so the result is the tag, a dash and the upper-cased spec:
            // "P-101-CS150".
            Assert.Equal("P-101-CS150", evaluator.Evaluate(Row(6, "P-101", "cs150")));
            Assert.Equal("small", evaluator.Evaluate(Row(2, "P-102", "cs150")));
            // 4.25 * 2 = 8.5; Len("abcd") / 2.0 = 2; together 10.5.
            Assert.Equal(10.5, new CalculatedExpressionEvaluator(PipeProperties, "[Pipe_Size] * 2 + Len([Spec]) / 2.0").Evaluate(Row(4.25, "P", "abcd")));
            Assert.Null(evaluator.ExceptionMessage);
        }

        [Fact]
        public void ListsTheColumnsOfTheExpressionOnceEachOutsideStrings()
        {
            // Pipe_Size appears twice but is listed once, and '[Pipe_Tag]' inside quotes is text,
            // not a column. An expression without columns gives null, not an empty list.
            Assert.Equal(new[] { "Pipe_Size", "Spec" }, CalculatedExpressionEvaluator.GetCategorizedPropertiesInExpression("[Pipe_Size] + [Spec] + [Pipe_Size] + '[Pipe_Tag]'"));
            Assert.Null(CalculatedExpressionEvaluator.GetCategorizedPropertiesInExpression("1 + 2"));

            var evaluator = new CalculatedExpressionEvaluator(PipeProperties, "[Spec] + ToStr([Pipe_Size])");
            // Columns are listed in order of first appearance, and
            // CategorizedPropertiesInExpression lines up with that order by index.
            Assert.Equal(new[] { "Spec", "Pipe_Size" }, evaluator.FieldNamesInExpression);
            Assert.Equal(typeof(double), evaluator.CategorizedPropertiesInExpression[1].DataType);
        }

        [Fact]
        public void AnInvalidExpressionIsRefused()
        {
            Assert.Throws<CriteriaParserException>(() => new CalculatedExpressionEvaluator(PipeProperties, "[Pipe_Size] * (2 +"));
            Assert.Throws<CriteriaParserException>(() => new CalculatedExpressionEvaluator(PipeProperties, "'unterminated"));
        }

        [Fact]
        public void AnExceptionNamedInTheIgnoreCommentGivesNullAndKeepsItsMessage()
        {
            // Substring from index 10 of "P-1" is out of range. That exception is named in the
            // comment, so Evaluate returns null and records the message.
            var ignoring = new CalculatedExpressionEvaluator(PipeProperties, "Substring([Pipe_Tag], 10) /* IgnoreException: System.DivideByZeroException, System.ArgumentOutOfRangeException */");
            Assert.Null(ignoring.Evaluate(Row(1, "P-1", "x")));
            Assert.StartsWith("System.ArgumentOutOfRangeException", ignoring.ExceptionMessage);
            // "P-1234567-AB" from index 10 is "AB"; a successful call also resets the stored
            // message to null.
            Assert.Equal("AB", ignoring.Evaluate(Row(1, "P-1234567-AB", "x")));
            Assert.Null(ignoring.ExceptionMessage);

            var strict = new CalculatedExpressionEvaluator(PipeProperties, "Substring([Pipe_Tag], 10)");
            // Without the comment, the same exception reaches the caller.
            Assert.Throws<ArgumentOutOfRangeException>(() => strict.Evaluate(Row(1, "P-1", "x")));
            // ToInt(1) / 0 throws DivideByZeroException, which is not in this comment's list, so
            // it propagates.
            Assert.Throws<DivideByZeroException>(() => new CalculatedExpressionEvaluator(PipeProperties, "ToInt([Pipe_Size]) / 0 /* IgnoreException: System.ArgumentException */").Evaluate(Row(1, "P", "x")));
        }

        [Fact]
        public void TheEditorConvertsColumnNamesToDisplayNamesAndBack()
        {
            var editor = new ExpressionEditor("[Pipe_Size] * 2 + Len([Spec])", new List<ExpressionColumnInfo>
            {
                new ExpressionColumnInfo("Pipe_Size", "Nominal size", typeof(double)),
                new ExpressionColumnInfo("Spec", "Specification", typeof(string)),
            });

            // Each bracketed column name is swapped for its display name, and the reverse call
            // restores the original text exactly.
            string shown = editor.NamesToDisplayNames(editor.Expression);
            Assert.Equal("[Nominal size] * 2 + Len([Specification])", shown);
            Assert.Equal(editor.Expression, editor.DisplayNamesToNames(shown));
        }

        [Fact]
        public void TheExpressionPanelGivesNoTextWhileItsExpressionIsInvalid()
        {
            using (var form = new System.Windows.Forms.Form())
            using (var panel = new ExpressionPanel { Dock = System.Windows.Forms.DockStyle.Fill })
            {
                form.Controls.Add(panel);
                form.Show();
                int validations = 0;
                panel.ExpressionValidated += (s, e) => validations++;
                panel.SetColumns(new List<ExpressionColumnInfo> { new ExpressionColumnInfo("Pipe_Size", "Nominal size", typeof(double)) });

                // Input is written with display names; while it is valid, the getter returns the
                // same text.
                panel.ExpressionString = "[Nominal size] * 2";
                Assert.False(panel.HasErrors);
                Assert.Equal("[Nominal size] * 2", panel.ExpressionString);

                panel.ExpressionString = "[Nominal size] * (2";
                Assert.True(panel.HasErrors);
                // While invalid, the getter returns null and HasErrors is true; an unknown display
                // name counts as an error too.
                Assert.Null(panel.ExpressionString);

                panel.ExpressionString = "[Wall thickness] * 2";
                Assert.True(panel.HasErrors);
                // Each assignment raises ExpressionValidated at least once.
                Assert.True(validations >= 3);
            }
        }
    }
}
