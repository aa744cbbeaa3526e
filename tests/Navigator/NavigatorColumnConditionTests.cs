/*
 * Checks how NavigatorColumn splits typed text into values and validates them against its
 * operator's value pattern and value count, and when a condition is required.
 */
using System.Collections.Generic;
using System.Linq;
using LorreNor.Navigator;
using LorreNor.Templates;
using Xunit;

namespace Tests.Navigator
{
    public class NavigatorColumnConditionTests
    {
        private static NavigatorColumn CodeColumn(params OperationInfo[] operators)
        {
            var column = new NavigatorColumn("Code", new TemplateTypeInfo("int", typeof(int)));
            foreach (var op in operators) column.Operators.Add(op.Id, op);
            return column;
        }

        /// <summary>
        /// Both operators accept only values matching an optionally negative integer pattern.
        /// </summary>
        private static readonly OperationInfo In = new OperationInfo("in", "в списке", "imgOperator_in", 1, -1, "-?[0-9]+");
        private static readonly OperationInfo Between = new OperationInfo("between", "между", "imgOperator_between", 2, 2, "-?[0-9]+");

        [Fact]
        public void ValuesTypedAsTextAreSplitAndCheckedAgainstTheOperator()
        {
            var column = CodeColumn(OperationInfo.NoneOperation, In);
            column.WhereOperator = In;
            // Slashes separate the values and the empty pieces at both ends are dropped, giving
            // 77, 50 and 99.
            column.ValueString = "/77/50/99/";
            Assert.Equal(new[] { "77", "50", "99" }, column.GetValuesFromString());

            column.AddValues(column.GetValuesFromString());
            Assert.True(column.ValidateValues());
            Assert.Empty(column.ValidationMessages);
        }

        [Fact]
        public void ValuesNotMatchingThePatternOrCountOrAMissingRequiredConditionAreReported()
        {
            // The column offers only Between, without the none operator, so it needs a condition
            // and fails validation with one message while none is set.
            var column = CodeColumn(Between);
            // A column without the "none" operator needs a condition.
            Assert.True(column.IsWhereRequired);
            Assert.False(column.ValidateValues());
            Assert.Single(column.ValidationMessages);

            column.WhereOperator = Between;
            // "x" fails the integer pattern and is named in brackets in the message.
            column.AddValues(new[] { "10", "x" });
            Assert.False(column.ValidateValues());
            Assert.Contains(column.ValidationMessages, m => m.Contains("[x]"));

            var three = CodeColumn(Between);
            three.WhereOperator = Between;
            // Three values for Between draw the count message.
            three.AddValues(new[] { "1", "2", "3" });
            Assert.False(three.ValidateValues());
            Assert.Contains("количество введенных значений не подходит для данного условия", three.ValidationMessages);
        }
    }
}
