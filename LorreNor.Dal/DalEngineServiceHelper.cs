/*
 * Runs DAL commands through an IDalEngineInstance and delivers the results as row callbacks, a
 * DataTable, a DataSet or a PrimaryResultReader pass. Each public Execute checks its arguments,
 * then calls a private ExecuteInternal overload, passing null when no connection name is given.
 * The result-set paths open a DalResult in a using block, create and bind one record, consume the
 * rows, close the result and return a count.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LorreNor.Dal
{
    public sealed class DalEngineServiceHelper
    {
        /// <summary>
        /// The engine that runs every command. It is set once in the constructor and is never null
        /// afterwards.
        /// </summary>
        private readonly IDalEngineInstance instance;

        public DalEngineServiceHelper(IDalEngineInstance instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            this.instance = instance;
        }

		public int Execute(DalCommandFactory command)
		{
			if (command == null)
				throw new ArgumentNullException("command");
			return this.ExecuteInternal(null, command);
		}

		public int Execute<TResultRecord>(BaseResultsetDalCommand<TResultRecord> command, CallbackReaderHandler<TResultRecord> callback) where TResultRecord : BaseResultRecord
		{
			if (command == null)
				throw new ArgumentNullException("command");
			if (callback == null)
				throw new ArgumentNullException("callback");
			return this.ExecuteInternal(null, command, callback);
		}

		public int Execute(string connectionName, DalCommandFactory command)
		{
			if (command == null)
				throw new ArgumentNullException("command");
			// An empty name is also rejected with ArgumentNullException, the same exception as for
			// null.
			if (string.IsNullOrEmpty(connectionName))
				throw new ArgumentNullException("connectionName");
			return this.ExecuteInternal(connectionName, command);
		}

		public int Execute<TResultRecord>(string connectionName, BaseResultsetDalCommand<TResultRecord> command, CallbackReaderHandler<TResultRecord> callback) where TResultRecord : BaseResultRecord
		{
			if (command == null)
				throw new ArgumentNullException("command");
			if (callback == null)
				throw new ArgumentNullException("callback");
			if (string.IsNullOrEmpty(connectionName))
				throw new ArgumentNullException("connectionName");
			return this.ExecuteInternal(connectionName, command, callback);
		}

		public int Execute(DalCommandFactory command, out DataTable resultTable)
		{
			if (command == null)
				throw new ArgumentNullException("command");
			return this.ExecuteInternal(null, command, out resultTable);
		}

		/// <summary>
		/// An empty list is rejected inside ExecuteInternal with ArgumentException.
		/// </summary>
		public int Execute(List<DalCommandFactory> commands, out DataSet result)
		{
			if (commands == null)
				throw new ArgumentNullException("commands");
			return this.ExecuteInternal(null, commands, out result);
		}

		/// <summary>
		/// Here the reader decides how rows are consumed; the helper only creates and binds the
		/// record and closes the result.
		/// </summary>
		public int Execute(BaseResultsetDalCommand<BaseResultRecord> command, PrimaryResultReader clReader)
		{
			if (command == null)
				throw new ArgumentNullException("command");
			if (clReader == null)
				throw new ArgumentNullException("clReader");

			return this.ExecuteInternal(null, command, clReader);
		}

		public int Execute(string connectionName, BaseResultsetDalCommand<BaseResultRecord> command, PrimaryResultReader clReader)
		{
			if (command == null)
				throw new ArgumentNullException("command");
			if (clReader == null)
				throw new ArgumentNullException("clReader");
			if (string.IsNullOrEmpty(connectionName))
				throw new ArgumentNullException("connectionName");

			return this.ExecuteInternal(connectionName, command, clReader);
		}

        #region Internal Region

        int ExecuteInternal(string connectionName, DalCommandFactory command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            return instance.ExecuteNonQuery(command, connectionName);
        }

        int ExecuteInternal<TResultRecord>(string connectionName, BaseResultsetDalCommand<TResultRecord> command, CallbackReaderHandler<TResultRecord> callback) where TResultRecord : BaseResultRecord
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (callback == null)
                throw new ArgumentNullException("callback");

            // The using block disposes the result even when binding or the callback throws.
            using (DalResult dr = instance.Execute(command, connectionName))
            {
                // One record is created and bound once, and that same instance is passed to the
                // callback for every row.
                TResultRecord record = command.CreateResultRecordInternal();

                record.BindToReader(dr, command.DalCommandId);

                // Reading stops at the end of the rows or at the first false from the callback.
                // RowNum advances only after a true, so accepting two rows and rejecting the third
                // leaves it two above its starting value.
                while (dr.Read())
                    if (callback(record))
                        record.RowNum++;
                    else
                        break;

                // RecordsAffected is read after Close, from the closed result.
                dr.Close();
                return dr.RecordsAffected;
            }
        }

        int ExecuteInternal(string connectionName, DalCommandFactory command, out DataTable resultTable)
        {
            // This check also catches null entries in the list given to the DataSet overload.
            if (command == null)
                throw new ArgumentNullException("command");

            using (DalResult dr = instance.Execute(command, connectionName))
            {
                // The whole result is loaded into a DataTable before closing, and -1 is returned
                // in place of a row count.
                resultTable = dr.ToDataTable();

                dr.Close();
                return -1;
            }
        }

		int ExecuteInternal(string connectionName, List<DalCommandFactory> commands, out DataSet result)
		{
			if (commands == null)
				throw new ArgumentNullException("commands");
			if (commands.Count == 0)
				throw new ArgumentException("Parameter [commands] can't be empty list.", "commands");

			// Sums the -1 returned for each command, so three commands give -3.
			int ret = 0;
			result = new DataSet("Dal Execute Result");
			foreach (DalCommandFactory command in commands)
			{
				DataTable tbl;
				ret += this.ExecuteInternal(connectionName, command, out tbl);
				// Tables are added in list order, so Tables[i] holds the result of commands[i].
				result.Tables.Add(tbl);
			}

			return ret;
		}

		int ExecuteInternal(string connectionName, BaseResultsetDalCommand<BaseResultRecord> command, PrimaryResultReader clReader)
		{
			if (command == null)
				throw new ArgumentNullException("command");
			if (clReader == null)
				throw new ArgumentNullException("clReader");

			using (DalResult dr = instance.Execute(command, connectionName))
			{
				BaseResultRecord r = command.CreateResultRecordInternal();
				r.BindToReader(dr, command.DalCommandId);
				// The reader receives the bound record and reads the rows itself before the result
				// is closed.
				clReader.MakeReadInternal(r);

				dr.Close();
				return dr.RecordsAffected;
			}
		}

        #endregion
    }
}
