/*
 * Checks the data-access command base classes through small subclasses. A constructor creates the
 * typed value holders, CreateOracleCommand or CreateSqlCommand builds the provider command and its
 * parameters, Bind copies holders into parameters, and Unbind copies outputs back. Tests create a
 * DalCommand through IDalCommandFactory, call BindDalCommand before UnbindDalCommand, and inspect
 * the provider parameters. The last test binds a result record's columns to a data reader by name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using LorreNor.Dal;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Xunit;

namespace Tests.Dal
{
    public class DalCommandBuildingTests
    {
        /// <summary>An Oracle command as a module writes it: a procedure with an input and an output parameter.</summary>
        private sealed class FindClientOracleCommand : BaseDalOracleCommand
        {
            public DalString Name;
            public DalDecimal Balance;

            public FindClientOracleCommand()
            {
                // These names match the parameter names used in CreateOracleCommand, Bind and
                // Unbind, and the size 100 matches the parameter's size.
                Name = NewDalString(100, "p_name");
                Balance = NewDalDecimal(0, "p_balance");
            }

            protected override DalCommandId GetCommandId() => new DalCommandId("Clients", "CSC_CLIENT", "FIND_CLIENT");

            protected override OracleCommand CreateOracleCommand()
            {
                var command = new OracleCommand { CommandText = "CSC_CLIENT.FIND_CLIENT", CommandType = CommandType.StoredProcedure };
                // The type is given as a name; the test reads back OracleDbType.Varchar2, so the
                // name is turned into the provider's enum. The result is cast to OracleParameter
                // before it is added.
                command.Parameters.Add((OracleParameter)CreateParameter("p_name", "Varchar2", 100, 0, 0, ParameterDirection.Input));
                // The typed overload sets precision 18 and scale 2 on the output parameter; the
                // test reads Precision back as 18.
                command.Parameters.Add(CreateParameter("p_balance", OracleDbType.Decimal, 0, 18, 2, ParameterDirection.Output));
                return command;
            }

            protected override void Bind(DalCommand command)
            {
                // Only the input is bound; the output parameter is left for the procedure to fill.
                BindParameter("p_name", command, Name);
            }

            protected override void Unbind(DalCommand command)
            {
                // Copies the output parameter into Balance after the command has run.
                UnBindParameter("p_balance", command, Balance);
            }

            /// <summary>
            /// Exposes the protected BindParameter with any parameter name and a raw value, so a
            /// test can bind a name that the command does not have.
            /// </summary>
            public void BindRaw(string parameterName, DalCommand command, object value) => BindParameter(parameterName, command, value);
        }

        private sealed class CountSqlCommand : BaseDalSqlCommand
        {
            public DalString Region;

            public CountSqlCommand() { Region = NewDalString(10, "@region"); }

            protected override DalCommandId GetCommandId() => new DalCommandId("Clients", "dbo", "COUNT_CLIENTS");

            protected override SqlCommand CreateSqlCommand()
            {
                var command = new SqlCommand("select count(*) from dbo.Clients where Region = @region");
                command.Parameters.Add((SqlParameter)CreateParameter("@region", "NVarChar", 10, 0, 0, ParameterDirection.Input));
                return command;
            }

            protected override void Bind(DalCommand command) { BindParameter("@region", command, Region); }

            /// <summary>
            /// Nothing to read back, because the query has no output parameters.
            /// </summary>
            protected override void Unbind(DalCommand command) { }
        }

        [Fact]
        public void AnOracleCommandIsBuiltBoundAndItsOutputReadBack()
        {
            var factory = new FindClientOracleCommand();
            // Command holds the provider command that CreateOracleCommand built, with its
            // parameters already in place.
            DalCommand command = ((IDalCommandFactory)factory).CreateDalCommand();
            var oracle = Assert.IsType<OracleCommand>(command.Command);
            Assert.Equal(OracleDbType.Varchar2, oracle.Parameters["p_name"].OracleDbType);
            Assert.Equal((byte)18, oracle.Parameters["p_balance"].Precision);
            Assert.Equal(ParameterDirection.Output, oracle.Parameters["p_balance"].Direction);

            factory.Name.Value = "Иванов";
            // Binding turns the string holder into an OracleString in the parameter's Value.
            factory.BindDalCommand(command);
            var bound = Assert.IsType<OracleString>(oracle.Parameters["p_name"].Value);
            Assert.Equal("Иванов", bound.Value);

            // The provider fills the output parameter when the procedure runs.
            oracle.Parameters["p_balance"].Value = new OracleDecimal(125.50m);
            factory.UnbindDalCommand(command);
            // The OracleDecimal 125.50 set above comes back as the decimal 125.50 in the Balance
            // holder.
            Assert.Equal(125.50m, factory.Balance.Value);
            // Unbinding an Oracle command releases its parameters.
            Assert.Equal(0, oracle.Parameters.Count);
        }

        [Fact]
        public void ASqlCommandBindsSqlTypesAndAnUnsetValueAsNull()
        {
            var factory = new CountSqlCommand();
            DalCommand command = ((IDalCommandFactory)factory).CreateDalCommand();
            var sql = Assert.IsType<SqlCommand>(command.Command);
            Assert.Equal(SqlDbType.NVarChar, sql.Parameters["@region"].SqlDbType);

            factory.BindDalCommand(command);
            // A holder that was never given a value binds as plain null, not as SqlString.Null;
            // compare the IsNull case below.
            Assert.Null(sql.Parameters["@region"].Value);

            factory.Region.Value = "77";
            factory.BindDalCommand(command);
            Assert.Equal(new SqlString("77"), sql.Parameters["@region"].Value);

            factory.Region.IsNull = true;
            factory.BindDalCommand(command);
            // Setting IsNull after a value binds SqlString.Null, replacing the earlier "77".
            Assert.Equal(SqlString.Null, sql.Parameters["@region"].Value);
        }

        [Fact]
        public void BindingAnUnknownParameterOrABadTypeNameFails()
        {
            var factory = new FindClientOracleCommand();
            DalCommand command = ((IDalCommandFactory)factory).CreateDalCommand();
            // An unknown parameter name throws ArgumentOutOfRangeException, and on the next line a
            // null command throws ArgumentNullException.
            Assert.Throws<ArgumentOutOfRangeException>(() => factory.BindRaw("p_missing", command, "x"));
            Assert.Throws<ArgumentNullException>(() => factory.BindDalCommand(null));

            // A type name that is no SqlDbType member is refused before a parameter exists.
            Assert.Throws<ArgumentException>(() => new CountSqlCommandWithBadType().Create());
        }

        private sealed class CountSqlCommandWithBadType : BaseDalSqlCommand
        {
            /// <summary>
            /// Calls CreateParameter directly, outside any command, with a type name that is
            /// rejected with ArgumentException.
            /// </summary>
            public void Create() => CreateParameter("@x", "NoSuchType", 1, 0, 0, ParameterDirection.Input);
            protected override DalCommandId GetCommandId() => new DalCommandId("m", "s", "o");
            protected override SqlCommand CreateSqlCommand() => new SqlCommand();
            protected override void Bind(DalCommand command) { }
            protected override void Unbind(DalCommand command) { }
        }

        private sealed class ClientRecord : BaseResultRecord
        {
            /// <summary>
            /// Both ordinals start at 0, and GetValue's index selects an entry of this array.
            /// Binding resolves each name in the reader: Name maps to reader column 2 and Balance
            /// to column 1, so GetValue(0) yields the name.
            /// </summary>
            public ClientRecord() : base(new[] { new ColumnOrderInfo(0, "Name"), new ColumnOrderInfo(0, "Balance") }) { }
            public string Name => (string)GetValue(0);
            public decimal Balance => (decimal)GetValue(1);
        }

        [Fact]
        public void AResultRecordFindsItsColumnsByNameInTheReader()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Balance", typeof(decimal));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(1, 10.5m, "Петров");

            var record = new ClientRecord();
            using (var result = new DalResult(table.CreateDataReader()))
            {
                // The reader's column order is Id, Balance, Name, unlike the record's order, which
                // shows that columns are matched by name rather than by position.
                record.BindToReader(result, new DalCommandId("Clients", "dbo", "LIST"));
                // The values are read only after Read moves to the row, so the record reads the
                // current row through the bound reader.
                Assert.True(result.Read());
                Assert.Equal("Петров", record.Name);
                Assert.Equal(10.5m, record.Balance);
            }

        }
    }
}
