/*
 * Defines published content types and checks both sides of property registration. CardContent
 * registers two scalar properties in its constructor and reads and writes them through typed
 * accessors over the returned containers. The first test round-trips a card through
 * BinaryFormatter and checks that the values and the published metadata survive. BrokenContent
 * registers a property whose value type has no PublishedType attribute, and its constructor is
 * expected to throw ArgumentException.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LorreNor.GenericPlatform.Entities;
using Xunit;

namespace Tests.GenericPlatform
{
    [Serializable]
    [PublishedType("Part002bCard", "1.0", DisplayName = "карточка")]
    public sealed class CardContent : Content
    {
        /// <summary>
        /// Each property's value lives in the container returned by registration. The public
        /// properties go through PropertyValue.TypedValue rather than a plain field.
        /// </summary>
        private readonly IReadWriteValueContainer<Int32Type> number;
        private readonly IReadWriteValueContainer<StringType> title;

        public CardContent()
        {
            // A new card reports 7 for Number until something sets it, as the test checks before
            // changing it to 42.
            number = RegisterScalarProperty<Int32Type>("Number", defaultValue: new Int32Type(7));
            title = RegisterScalarProperty<StringType>("Title", displayName: "Заголовок", description: "Заголовок карточки");
        }

        public int Number
        {
            get { return number.PropertyValue.TypedValue; }
            set { number.PropertyValue.TypedValue = value; }
        }

        public string Title
        {
            get { return title.PropertyValue.TypedValue; }
            set { title.PropertyValue.TypedValue = value; }
        }
    }

    /// <summary>
    /// This type has no PublishedType attribute, which is what makes BrokenContent's registration
    /// fail.
    /// </summary>
    [Serializable]
    public sealed class UnpublishedValueType : AbstractStructValueType<int>
    {
    }

    [Serializable]
    [PublishedType("Part002bBroken", "1.0")]
    public sealed class BrokenContent : Content
    {
        public BrokenContent()
        {
            // This call throws ArgumentException, so constructing BrokenContent fails.
            RegisterScalarProperty<UnpublishedValueType>("Value");
        }
    }

    public class PublishedContentTests
    {
        [Fact]
        public void ContentKeepsItsPropertiesThroughBinarySerialization()
        {
            var card = new CardContent { Title = "Входящий" };
            Assert.Equal(7, card.Number);
            card.Number = 42;

            var formatter = new BinaryFormatter();
            CardContent copy;
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, card);
                stream.Position = 0;
                copy = (CardContent)formatter.Deserialize(stream);
            }

            // NotSame confirms deserialization built a new object. The metadata checks below match
            // the attribute on CardContent: the version string "1.0" compares equal to Version(1,
            // 0).
            Assert.NotSame(card, copy);
            Assert.Equal(42, copy.Number);
            Assert.Equal("Входящий", copy.Title);
            Assert.Equal("Part002bCard", copy.Metadata.TypeName);
            Assert.Equal(new Version(1, 0), copy.Metadata.Version);
            Assert.Equal("карточка", copy.Metadata.DisplayName);
        }

        [Fact]
        public void AValueTypeWithoutPublishedTypeIsRefusedAsAProperty()
        {
            var ex = Assert.Throws<ArgumentException>(() => new BrokenContent());
            Assert.Contains("не является опубликованным типом", ex.Message);
        }
    }
}
