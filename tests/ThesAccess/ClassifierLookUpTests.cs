/*
 * Tests classifier lookups made from control settings: filters built from text, sort order and
 * fetched fields are applied to a classifier held by an in-memory service. The result is wrapped
 * in a DataSource that exposes grid columns through ITypedList. A second test checks that the
 * lookup refuses incomplete or unknown settings and that filter values and column types are
 * validated.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using LorreNor.ThesAccess;
using LorreNor.ThesAccess.Controls;
using Stubs.ClassifierService;
using Xunit;

namespace Tests.ThesAccess
{
    public class ClassifierLookUpTests
    {
        private static DataTableClassifierService Service()
        {
            // Four regions, one of them closed, so that both the In filter and the IsNull filter
            // have rows to remove.
            var regions = new DataTable();
            regions.Columns.Add("Code", typeof(int)).Caption = "Код";
            regions.Columns.Add("Name", typeof(string)).Caption = "Наименование";
            regions.Columns.Add("Closed", typeof(DateTime));
            regions.Rows.Add(77, "Москва", DBNull.Value);
            regions.Rows.Add(50, "Московская область", DBNull.Value);
            regions.Rows.Add(78, "Санкт-Петербург", DBNull.Value);
            regions.Rows.Add(99, "Байконур", new DateTime(2020, 1, 1));

            var service = new DataTableClassifierService();
            // The config name and classifier name here are the ones the lookup settings must name
            // to find this table.
            service.Register("default", "Regions", regions);
            return service;
        }

        [Fact]
        public void TheControlSettingsLookUpFilteredSortedRowsAndBindThemForTheGrid()
        {
            var properties = new ThessAccessProperties
            {
                Service = Service(),
                NamedConfig = "default",
                ClassifierName = "Regions",
                FetchFields = new[] { "Code", "Name" },
            };
            // Filters as the controls build them from their text settings.
            properties.Filters.Add(LorreNor.ThesAccess.Controls.Utils.CreateControlFilter("Code", ConditionType.In, "(77, 50, 99)", "int"));
            // IsNull takes no value, hence the empty string.
            properties.Filters.Add(LorreNor.ThesAccess.Controls.Utils.CreateControlFilter("Closed", ConditionType.IsNull, "", "datetime"));
            properties.Sorts.Add(new ControlSortOrder("Name", SortOrderDirection.Descending));

            // The grid's background load does exactly this.
            var data = new DataSource(properties.LookUp());

            // Trace: In (77, 50, 99) keeps Москва, Московская область and Байконур; IsNull on
            // Closed drops Байконур; descending by Name puts "Московская" before "Москва", since
            // "о" sorts after "а".
            Assert.Equal(new[] { "Московская область", "Москва" }, data.Select(i => i.GetValue<string>("Name")).ToArray());
            PropertyDescriptorCollection columns = ((ITypedList)data).GetItemProperties(null);
            // Only the fetched fields become columns, and Closed is filtered on without being
            // fetched.
            Assert.Equal(new[] { "Code", "Name" }, columns.Cast<PropertyDescriptor>().Select(c => c.Name).ToArray());
            // A column's DisplayName comes from the table column's Caption.
            Assert.Equal("Код", columns["Code"].DisplayName);
            // The int field is exposed as a nullable int.
            Assert.Equal(typeof(int?), columns["Code"].PropertyType);
            // The first row after sorting is Московская область, code 50.
            Assert.Equal(50, columns["Code"].GetValue(data[0]));

            // A selected row is handed out as a copy.
            var selected = (IDataItem)data[0].Clone();
            // The copy keeps the row's values.
            Assert.Equal(50, selected.GetValue<int>("Code"));
        }

        [Fact]
        public void LookUpNeedsServiceConfigAndClassifierAndKnownFields()
        {
            var properties = new ThessAccessProperties();
            // No service or config is set.
            Assert.Throws<InvalidOperationException>(() => properties.LookUp());

            properties.Service = Service();
            properties.NamedConfig = "default";
            // The classifier name is still missing.
            Assert.Throws<InvalidOperationException>(() => properties.LookUp());

            properties.ClassifierName = "Streets";
            // No classifier "Streets" is registered.
            Assert.Throws<InvalidOperationException>(() => properties.LookUp());

            properties.ClassifierName = "Regions";
            properties.FetchFields = new[] { "Population" };
            // The classifier has no field "Population".
            Assert.Throws<InvalidOperationException>(() => properties.LookUp());

            // A filter value that does not convert to the field type stops the filter build.
            Assert.Throws<FormatException>(() => LorreNor.ThesAccess.Controls.Utils.CreateControlFilter("Code", ConditionType.In, "(77, x)", "int"));
            // Grid columns are only made for the supported field types.
            Assert.Throws<InvalidOperationException>(() => LorreNor.ThesAccess.Controls.Utils.CreateClassifierProperty("Sum", typeof(decimal), "Сумма"));
        }
    }
}
