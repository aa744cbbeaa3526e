/*
 * Contract for a disposable engine instance that runs DAL commands. Every operation has four
 * overloads: a DalCommand or an IDalCommandFactory, each with or without a connection alias name.
 * ExecuteNonQuery and ExecuteScalar also have out-parameter forms that return the result through
 * the out argument and return a DalCommandLocker. ExecuteBulk loads rows for a DalBulkCopyCommand
 * from a DataTable or from an IDataReader.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

#nullable enable

namespace LorreNor.Dal
{
    public interface IDalEngineInstance : IDisposable
    {
        /// <summary>
        /// Lets callers check whether the instance has already been disposed before executing on
        /// it.
        /// </summary>
        bool IsDisposed { get; }
        DalResult Execute(DalCommand dalCommand);
        DalResult Execute(DalCommand dalCommand, string connectionAliasName);
        DalResult Execute(IDalCommandFactory  dalCommand);
        DalResult Execute(IDalCommandFactory dalCommand, string connectionAliasName);
        int ExecuteNonQuery(DalCommand dalCommand);
        int ExecuteNonQuery(DalCommand dalCommand, string connectionAliasName);
        int ExecuteNonQuery(IDalCommandFactory dalCommand);
        int ExecuteNonQuery(IDalCommandFactory dalCommand, string connectionAliasName);

        /// <summary>
        /// In these forms the affected count goes out through processed, and the returned
        /// DalCommandLocker is a separate object that the caller receives.
        /// </summary>
        DalCommandLocker ExecuteNonQuery(DalCommand dalCommand, out int processed);
        DalCommandLocker ExecuteNonQuery(DalCommand dalCommand, string connectionAliasName, out int processed);
        DalCommandLocker ExecuteNonQuery(IDalCommandFactory dalCommand, out int processed);
        DalCommandLocker ExecuteNonQuery(IDalCommandFactory dalCommand, string connectionAliasName, out int processed);
        /// <summary>
        /// The scalar result is nullable, so callers must handle null.
        /// </summary>
        object? ExecuteScalar(DalCommand dalCommand);
        object? ExecuteScalar(DalCommand dalCommand, string connectionAliasName);
        object? ExecuteScalar(IDalCommandFactory dalCommand);
        object? ExecuteScalar(IDalCommandFactory dalCommand, string connectionAliasName);

        DalCommandLocker ExecuteScalar(DalCommand dalCommand, out object? commandResult);
        DalCommandLocker ExecuteScalar(DalCommand dalCommand, string connectionAliasName, out object? commandResult);
        DalCommandLocker ExecuteScalar(IDalCommandFactory dalCommand, out object? commandResult);
        DalCommandLocker ExecuteScalar(IDalCommandFactory dalCommand, string connectionAliasName, out object? commandResult);

        /// <summary>
        /// Bulk loads return nothing, so any failure can only surface as an exception.
        /// </summary>
        void ExecuteBulk(DalBulkCopyCommand bulkCommand, DataTable table);
        void ExecuteBulk(DalBulkCopyCommand bulkCommand, DataTable table, string connectionAliasName);
        void ExecuteBulk(DalBulkCopyCommand bulkCommand, IDataReader reader);
        void ExecuteBulk(DalBulkCopyCommand bulkCommand, IDataReader reader, string connectionAliasName);
    }
}
