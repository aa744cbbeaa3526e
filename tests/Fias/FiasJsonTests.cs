/*
 * Checks the JSON wire form of FIAS types: filters, notices, address items with a mixed hierarchy,
 * and service reply wrappers. Contract objects turn into wire classes by GetImplementation, and
 * back by GetInterface, GetAddresses or GetNotices. System.Text.Json writes and reads the wire
 * classes. Each check goes from the contract side to JSON and back, comparing member names,
 * numeric enum codes, defaults and nulls on each side.
 */
extern alias FiasImpl;

using System;
using System.Linq;
using System.Text.Json;
using Ixrivo.Fias.Contract.Spas;
using Ixrivo.Fias.Models;
using Xunit;
using FiasImpl::Ixrivo.Fias.Contract.Spas;

namespace Tests.Fias
{
    public class FiasJsonTests
    {
        /// <summary>
        /// Returns the top-level property names in the order they were written, so one array
        /// comparison checks both which members were omitted and their order.
        /// </summary>
        private static string[] Names(string json)
        {
            using (var doc = JsonDocument.Parse(json))
                return doc.RootElement.EnumerateObject().Select(p => p.Name).ToArray();
        }

        [Fact]
        public void FilterToJsonOmitsNullMembersButAlwaysWritesAddressType()
        {
            var filter = FilterObjectFactoryExtension.Create().Create();
            filter.NamePart = "Лен";
            filter.AddressLevels = new[] { AddressLevel.Street, AddressLevel.House };
            filter.AddressViewType = AddressType.Municipal;

            var json = JsonSerializer.Serialize(filter.GetImplementation());
            // Only three members were set, so only three names appear: nulls are left out, and
            // address_levels is written before name_part.
            Assert.Equal(new[] { "address_levels", "name_part", "address_type" }, Names(json));
            // Enums are written as numbers; Street and House come out as 8 and 10.
            Assert.Contains("\"address_levels\":[8,10]", json);
            Assert.Contains("\"address_type\":2", json);

            // Reading back restores the set members; Path and AddressLevel were never written and
            // stay null.
            var back = JsonSerializer.Deserialize<FilterObject>(json).GetInterface();
            Assert.Equal("Лен", back.NamePart);
            Assert.Equal(filter.AddressLevels, back.AddressLevels);
            Assert.Equal(AddressType.Municipal, back.AddressViewType);
            Assert.Null(back.Path);
            Assert.Null(back.AddressLevel);
        }

        [Fact]
        public void NoticeToJsonAndBackKeepsTheStructuredAddressAndWritesTheBuilding()
        {
            var notice = NoticeFactoryExtension.Create().Create((a, f) =>
            {
                a.Street = f.CreateAO("Ленина", "ул");
                // The house gets an additional part numbered "2" of type "корп" through the nested
                // estate factory.
                a.House = f.CreateHouse(h => { h.Number = "10"; h.Additional1 = f.CreateEstate("2", "корп"); });
            });
            notice.SenderCode = "7701";
            notice.Type = NoticeType.Correct;
            notice.RequestDate = new DateTime(2024, 3, 1);
            notice.Address.FullName = "г Тула, ул Ленина, д 10 корп 2";

            var json = JsonSerializer.Serialize(notice.GetImplementation());
            Assert.Contains("\"sender_code\":\"7701\"", json);
            // NoticeType.Correct is written as 2, and a date with no time of day is written as
            // midnight with no offset.
            Assert.Contains("\"notice_type\":2", json);
            Assert.Contains("\"request_date\":\"2024-03-01T00:00:00\"", json);
            using (var doc = JsonDocument.Parse(json))
            {
                var address = doc.RootElement.GetProperty("address").GetProperty("address");
                // The writer also emits the house's first additional part as a separate "building"
                // object, so both hold the number "2".
                Assert.Equal("2", address.GetProperty("building").GetProperty("number").GetString());
                Assert.Equal("2", address.GetProperty("house").GetProperty("additional1").GetProperty("number").GetString());
                // Unlike the filter, a notice's address writes an unset region as an explicit JSON
                // null instead of omitting it.
                Assert.Equal(JsonValueKind.Null, address.GetProperty("region").ValueKind);
            }

            var back = JsonSerializer.Deserialize<Notice>(json).GetInterface();
            Assert.Equal("7701", back.SenderCode);
            Assert.Equal(NoticeType.Correct, back.Type);
            Assert.Equal(notice.Address.FullName, back.Address.FullName);
            Assert.Equal("ул", back.Address.Address.Street.TypeName);
            Assert.Equal("корп", back.Address.Address.House.Additional1.TypeName);
            Assert.Null(back.Address.Address.Region);
        }

        [Fact]
        public void MixedHierarchyIsWrittenAndReadByObjectType()
        {
            var guid = Guid.NewGuid();
            // One item holds every kind of hierarchy part, each with only some of its members set,
            // to exercise polymorphic writing and the reader's defaults.
            var item = new AddressItem
            {
                object_id = 42,
                object_level_id = AddressLevel.CarPlace,
                object_guid = guid,
                address_type = AddressType.Administrative,
                full_name = "обл Московская, г Химки, ...",
                region_code = 50,
                is_active = true,
                path = "1.2.3",
                address_details = new AddressDetails { postal_code = "141400", oktmo = "46783000001" },
                hierarchy = new AddressPart[]
                {
                    new Region { object_id = 1, object_level_id = AddressLevel.Region, name = "Московская", type_name = "область", region_code = 50 },
                    new AddressObject { object_id = 2, object_level_id = AddressLevel.City, name = "Химки", type_short_name = "г", type_form_code = 7 },
                    new Stead { object_id = 3, number = "50:10:1" },
                    new House { object_id = 4, number = "5", add_number1 = "1", add_type1_name = "корпус" },
                    new Apartment { object_id = 5, number = "12", type_name = "квартира" },
                    new Room { object_id = 6, number = "3" },
                    new CarPlace { object_id = 7, number = "101" },
                }
            };

            var json = JsonSerializer.Serialize(new AddressesResult { addresses = new[] { item } });
            using (var doc = JsonDocument.Parse(json))
            {
                var hierarchy = doc.RootElement.GetProperty("addresses")[0].GetProperty("hierarchy");
                // Each part is tagged with an object_type taken from its runtime type, in the
                // order of the array.
                Assert.Equal(new[] { "region", "address_object", "stead", "house", "apartment", "room", "car_place" },
                    hierarchy.EnumerateArray().Select(p => p.GetProperty("object_type").GetString()).ToArray());
                // Members that belong only to a region, such as region_code, are written for that
                // entry.
                Assert.Equal(50, hierarchy[0].GetProperty("region_code").GetInt32());
            }

            var read = JsonSerializer.Deserialize<AddressesResult>(json).GetAddresses().Single();
            Assert.Equal(guid, read.ObjectGuid);
            Assert.Equal("141400", read.Details.PostalCode);
            // A successor reference that was never set reads back as null.
            Assert.Null(read.SuccessorRef);
            var parts = read.Hierarchy;
            Assert.Equal(50, Assert.IsAssignableFrom<IRegion>(parts[0]).RegionCode);
            Assert.Equal("Химки", Assert.IsAssignableFrom<IAddressObject>(parts[1]).Name);
            Assert.Equal(7, ((IAddressObject)parts[1]).TypeFormCode);
            // The stead was written with no type name, yet it reads back with the short name
            // "з/у", so the reader fills a default.
            Assert.Equal("з/у", Assert.IsAssignableFrom<IStead>(parts[2]).TypeShortName);
            var house = Assert.IsAssignableFrom<IHouse>(parts[3]);
            Assert.Equal("корпус", house.AdditionalType1Name);
            // A house's missing second additional number reads back as an empty string, not null.
            Assert.Equal(string.Empty, house.AdditionalNumber2);
            Assert.Equal("квартира", Assert.IsAssignableFrom<IApartment>(parts[4]).TypeName);
            Assert.Equal("3", Assert.IsAssignableFrom<IRoom>(parts[5]).Number);
            // The car place also gets a default type name, here "Машино-место".
            Assert.Equal("Машино-место", Assert.IsAssignableFrom<ICarPlace>(parts[6]).TypeName);

            // Back to the wire form from the contract side, and written again.
            var again = JsonSerializer.Serialize(new AddressesResult(new[] { read }));
            var reread = JsonSerializer.Deserialize<AddressesResult>(again).addresses.Single();
            // The object_type tag brings back the CarPlace class, and the default name filled on
            // reading is now stored in its type_name.
            Assert.IsType<CarPlace>(reread.hierarchy[6]);
            Assert.Equal("Машино-место", ((CarPlace)reread.hierarchy[6]).type_name);
            Assert.Equal("46783000001", reread.address_details.oktmo);
        }

        [Fact]
        public void HierarchyEntryWithoutObjectTypeIsRejected()
        {
            var json = "{\"addresses\":[{\"object_id\":1,\"hierarchy\":[{\"object_id\":2,\"name\":\"Химки\"}]}]}";
            // Without object_type the reader cannot choose a part class, so the whole document
            // fails with JsonException.
            Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<AddressesResult>(json));
        }

        [Fact]
        public void ReplyWrappersAreReadFromServiceJson()
        {
            var noticeJson = "{\"status\":4,\"status_date\":\"2024-05-02T10:00:00\",\"error_code\":8," +
                             "\"error_message\":\"не найден\",\"request_id\":\"R-1\",\"expired\":false}";
            var result = JsonSerializer.Deserialize<NoticeResult>(noticeJson).GetInterface();
            // Status 4 and error code 8 map to these enum members, and a missing object_id gives
            // null.
            Assert.Equal(NoticeStatus.ОтказВОбработке, result.Status);
            Assert.Equal(NoticeErrorCode.ОбъектНеНайденВЕГРН, result.ErrorCode);
            Assert.Equal("R-1", result.RequestId);
            Assert.Null(result.ObjectId);
            Assert.False(result.Expired);

            // A separate "building" goes into the house's first additional part.
            var itemsJson = "{\"notices\":[{\"notice_id\":9,\"status\":1,\"status_date\":\"2024-05-01T00:00:00\"," +
                            "\"notice\":{\"sender_code\":\"7701\",\"notice_type\":1,\"address\":{\"full_name\":\"x\"," +
                            "\"address\":{\"house\":{\"number\":\"10\"},\"building\":{\"number\":\"2\",\"type_name\":\"стр\"}}}}}]}";
            var notice = JsonSerializer.Deserialize<NoticeItemsResult>(itemsJson).GetNotices().Single();
            Assert.Equal(9, notice.NoticeId);
            // A notice_type of 1 reads as Missing, while Correct was written as 2 above.
            Assert.Equal(NoticeType.Missing, notice.Notice.Type);
            Assert.Equal("стр", notice.Notice.Address.Address.House.Additional1.TypeName);

            var typesJson = "{\"types\":[{\"id\":3,\"address_level\":8,\"type_short_name\":\"ул\",\"type_name\":\"Улица\"," +
                            "\"is_active\":true,\"form_code\":\"529\"},{\"id\":4,\"address_level\":8,\"form_code\":null}]}";
            var types = JsonSerializer.Deserialize<FiasTypesResult>(typesJson).GetInterface().ToArray();
            // form_code arrives as the string "529" and becomes the number 529; a null form_code
            // becomes 0.
            Assert.Equal(529, types[0].FormCode);
            Assert.Equal("ул", types[0].ShortName);
            Assert.Equal(AddressLevel.Street, types[0].Level);
            Assert.Equal(0, types[1].FormCode);
            // Converting back writes the form code as the string "529" again.
            Assert.Equal("529", types[0].GetImplementation().form_code);
        }

        [Fact]
        public void AListedNoticeWithoutItsBodyConvertsBackWithANullNotice()
        {
            var itemsJson = "{\"notices\":[{\"notice_id\":9,\"status\":1,\"status_date\":\"2024-05-01T00:00:00\"}]}";
            var items = JsonSerializer.Deserialize<NoticeItemsResult>(itemsJson).GetNotices();

            // A listed notice with no body converts back through the wire constructor with notice
            // left null, and its id is kept.
            var back = new NoticeItemsResult(items).notices.Single();
            Assert.Equal(9, back.notice_id);
            Assert.Null(back.notice);
        }
    }
}
