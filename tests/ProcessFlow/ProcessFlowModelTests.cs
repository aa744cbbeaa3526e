/*
 * Covers the process-flow metadata model and its serialization form. Element trees built by Node
 * become model objects through DeserializeTarget and turn back into elements through
 * GetSerializationElement. The tests check ids, parent links, path lookup, child order and dropped
 * properties. They also check validation of duplicate names and dangling port references, and how
 * regulation property defaults are checked and parsed under the ru-RU culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using LorreNor.ProcessFlow;
using LorreNor.ProcessFlow.Serialization;
using LorreNor.Regulations;
using Xunit;

namespace Tests.ProcessFlow
{
    public class ProcessFlowModelTests
    {
        /// <summary>
        /// Builds an Element whose Type is the full name of T and whose Properties hold Name plus
        /// the given pairs. A later pair overwrites an earlier one with the same key.
        /// </summary>
        private static Element Node<T>(string name, params KeyValuePair<string, object>[] properties)
        {
            var element = new Element { Type = typeof(T).ToString() };
            element.Properties["Name"] = name;
            foreach (var p in properties)
                element.Properties[p.Key] = p.Value;
            return element;
        }

        [Fact]
        public void AStoredModelTreeIsRestoredNavigatedAndStoredAgainInNameOrder()
        {
            Guid modelId = Guid.NewGuid(), bId = Guid.NewGuid(), aId = Guid.NewGuid();
            var stored = Node<LorreNor.ProcessFlow.ModelVersion>("v1",
                new KeyValuePair<string, object>("Version", new VersionString(new Version(1, 2))));
            var model = Node<Model>("M");
            model.Add(bId, Node<MessageType>("B"));
            model.Add(aId, Node<MessageType>("A", new KeyValuePair<string, object>("IsDisabled", false)));
            // Children are keyed by id, and B is added before A so the later key-order check shows
            // serialization orders them by name.
            stored.Add(modelId, model);

            var version = (LorreNor.ProcessFlow.ModelVersion)stored.DeserializeTarget();

            Assert.Equal(new Version(1, 2), version.VersionValue);
            var a = version.GetElements("M/A").Single();
            Assert.Equal(aId, a.Id);
            Assert.Equal(modelId, a.Parent.Id);
            // The version is invisible in paths, so the model is the root that GetPath skips.
            Assert.Equal("A", a.GetPath());
            Assert.Equal("M/A", a.GetPath(skipRoot: false));

            var again = version.GetSerializationElement();

            Assert.Equal(new[] { aId, bId }, again[modelId].Keys.ToArray());
            // IsDisabled, set to false on input, is not written back out.
            Assert.False(again[modelId][aId].Properties.ContainsKey("IsDisabled"));
            Assert.IsType<VersionString>(again.Properties["Version"]);
            var restored = (LorreNor.ProcessFlow.ModelVersion)again.DeserializeTarget();
            Assert.Equal(bId, restored.GetElements("M/B").Single().Id);
            Assert.Equal(new Version(1, 2), restored.VersionValue);
        }

        [Fact]
        public void ValidationReportsEveryCaseInsensitiveDuplicateAndAVersionWithTwoModels()
        {
            Guid m1 = Guid.NewGuid(), m2 = Guid.NewGuid();
            var stored = Node<LorreNor.ProcessFlow.ModelVersion>("v1",
                new KeyValuePair<string, object>("Version", new VersionString(new Version(1, 0))));
            stored.Add(m1, Node<Model>("main"));
            stored.Add(m2, Node<Model>("Main"));
            var version = (LorreNor.ProcessFlow.ModelVersion)stored.DeserializeTarget();

            // The names main and Main collide case-insensitively, so both model ids are reported,
            // plus the version itself for holding two models. With validateChilds false, only this
            // level is checked.
            Assert.False(version.Validate(out var error, validateChilds: false));

            var errors = Assert.IsType<AggregateException>(error).InnerExceptions.Cast<MetadataValidationException>().ToList();
            // Both sides are sorted because the order of the inner exceptions is not under test.
            Assert.Equal(new[] { m1, m2, version.Id }.OrderBy(g => g), errors.Select(e => e.ElementId).OrderBy(g => g));
        }

        [Fact]
        public void ValidatingABindingOfMissingPortsReportsThemInsteadOfThrowing()
        {
            var stored = Node<Model>("M");
            // Both port ids are fresh Guids that match no element, giving two inner errors rather
            // than an exception.
            stored.Add(Guid.NewGuid(), Node<PortBinding>("b",
                new KeyValuePair<string, object>("StepBorderPortId", Guid.NewGuid()),
                new KeyValuePair<string, object>("InteriorBorderPortId", Guid.NewGuid())));
            var binding = ((Model)stored.DeserializeTarget()).Children.OfType<PortBinding>().Single();

            Assert.False(binding.Validate(out var error, validateChilds: false));
            Assert.Equal(2, Assert.IsType<AggregateException>(error).InnerExceptions.Count);
        }

        [Fact]
        public void RegulationPropertyKeepsItsDefaultValueValidForItsTypeInTheInvariantFormat()
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            // ru-RU uses a comma as its decimal separator, so accepting 1.5 and refusing 1,5 shows
            // defaults are read in the invariant format, not the thread's culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                var property = new RegulationPropertyMetadata { Name = "total" };

                property.Type = RegulationPropertyTypes.Int;
                // A new Int property defaults to "0", and a non-numeric default is refused with
                // InvalidOperationException.
                Assert.Equal("0", property.DefaultValue);
                Assert.Throws<InvalidOperationException>(() => property.DefaultValue = "abc");
                property.DefaultValue = "42";
                // Switching the type to Long keeps "42", which reads back as a long.
                property.Type = RegulationPropertyTypes.Long;
                Assert.Equal(42L, property.GetDefaultValue<long>());

                property.Type = RegulationPropertyTypes.DoubleArray;
                // Array defaults are separated by semicolons, and INF reads as positive infinity.
                property.DefaultValue = "1.5;INF";
                Assert.Equal(new List<double> { 1.5, double.PositiveInfinity }, property.GetDefaultValue<List<double>>());
                Assert.Throws<InvalidOperationException>(() => property.DefaultValue = "1,5");

                // A name that starts with a digit is refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => property.Name = "1total");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
}
