/*
 * Checks how the generic factory engine builds a Widget from parameter rules registered by type
 * and position, each rule carrying a priority. The tests show three things. Adding an int rule to
 * the same parameters object lets the engine fill both Title and Size. Among several rules for one
 * parameter, the higher-priority value is used. An empty parameter set or an interface type gives
 * a false result with an out error instead of an exception.
 */
using System;
using LorreNor.GenericPlatform;
using LorreNor.Shared;
using Tests.Shared;
using Xunit;

namespace Tests.GenericPlatform
{
    /// <summary>
    /// The generic factory engine as the shell's GenericControlGuardian builds models and controls.
    /// </summary>
    public class FactoryEngineTests
    {
        [Fact]
        public void TheFactoryEngineFillsTheWidestConstructorItHasValuesFor()
        {
            var parameters = GenericFactoryEngine.Default.CreateParameters();
            // A value rule of priority 0 for the first string parameter.
            parameters.RegisterParameter(typeof(string), 0, GenericFactoryParameterRule.CreateValueRule(0, "Orders"));

            // With only a string available, construction succeeds and Size stays 0.
            Assert.True(GenericFactoryEngine.Default.TryCreateInstance(typeof(Widget), parameters, GenericFactoryPolicy.Nothing, out var first, out _));
            Assert.Equal(0, ((Widget)first).Size);

            // This mutates the same parameters object, so the next call sees both the string rule
            // and the int rule.
            parameters.RegisterParameter(typeof(int), 0, GenericFactoryParameterRule.CreateValueRule(0, 7));
            Assert.True(GenericFactoryEngine.Default.TryCreateInstance<Widget>(parameters, GenericFactoryPolicy.Nothing, out var second, out _));
            Assert.Equal("Orders", second.Title);
            Assert.Equal(7, second.Size);
        }

        [Fact]
        public void TheHighestPriorityRuleOfAParameterSuppliesItsValue()
        {
            var parameters = GenericFactoryEngine.Default.CreateParameters();
            // Two rules for one parameter, with priorities 1 and 5. The test expects "Orders", the
            // value of priority 5.
            parameters.RegisterParameter(typeof(string), 0, GenericFactoryParameterRule.CreateValueRule(1, "Draft"), GenericFactoryParameterRule.CreateValueRule(5, "Orders"));

            Assert.True(GenericFactoryEngine.Default.TryCreateInstance<Widget>(parameters, GenericFactoryPolicy.Nothing, out var widget, out _));
            Assert.Equal("Orders", widget.Title);
        }

        [Fact]
        public void TheFactoryEngineReportsTypesItCannotBuild()
        {
            var parameters = GenericFactoryEngine.Default.CreateParameters();

            // With no rules, the call returns false and a null instance, and puts an exception in
            // the out value whose message the test matches.
            Assert.False(GenericFactoryEngine.Default.TryCreateInstance(typeof(Widget), parameters, GenericFactoryPolicy.Nothing, out var none, out var noConstructor));
            Assert.Null(none);
            Assert.Contains("Не найден конструктор", noConstructor.Message);

            // An interface has no constructor to call. The engine reports this through the out
            // value as InvalidOperationException.
            Assert.False(GenericFactoryEngine.Default.TryCreateInstance(typeof(IStrategy), parameters, GenericFactoryPolicy.Nothing, out _, out var abstractType));
            Assert.IsType<InvalidOperationException>(abstractType);
        }
    }
}
