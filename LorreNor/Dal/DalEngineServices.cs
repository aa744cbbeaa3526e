using System;
using System.Data;
using System.Diagnostics.Contracts;

using LorreNor.Utils;

namespace LorreNor.Dal
{
    // **************
    public interface IDalCommandFactory
    {
        /// <summary> Действие, которое будет выполняться бд-движком. </summary>
        DalCommandId DalCommandId { get; }

        /// <summary> Создает новую неинициализированную управляемую команду. </summary>
        DalCommand CreateDalCommand();

        /// <summary> Выполняет инициализацию управляемой команды. </summary>
        /// <param name="command"> Инициализируемая команда. </param>
        void BindDalCommand(DalCommand command);

        /// <summary>
        /// Counterpart of BindDalCommand; it undoes the binding of the command.
        /// </summary>
        void UnbindDalCommand(DalCommand command);
    }

    // **************
    public interface IDalCommandBuilder
    {
        DalCommand CreateDalCommand(IDalCommandData commandData);

        /// <summary>
        /// Try variants report failure through the return value, while the plain methods are
        /// expected to throw.
        /// </summary>
        Boolean TryCreateDalCommand(IDalCommandData commandData, out DalCommand dalCommand);

        void AddParameterToCommand(DalCommand dalCommand, IDalCommandParameter parameter);

        Boolean TryAddParameterToCommand(DalCommand dalCommand, IDalCommandParameter parameter);
    }

    // **************
    public delegate void DalBulkCopyRowsCopiedEventHandler(Object sender, DalBulkCopyRowsCopiedEventArgs e);

    // **************
    internal interface IDalCleanItem
    {
        /// <summary> Время работы по очистке. </summary>
        TimeSpan WorkTime { get; }

        /// <summary> Выполняет очистку элемента. </summary>
        /// <param name="message"> Сообщение для лога. </param>
        /// <returns> Возвращает <see langword="true"/> - при успешном выполнении, или <see langword="false"/> - при ошибке. </returns>
        Boolean CleanItem(out String message);
    }

    // **************
    public interface IDalCommandData
    {
        //* provider
        String DbProvider { get; }

        //* command id
        DalCommandId DalCommandId { get; }

        //* command text
        String CommandText { get; }

        //* command type
        CommandType CommandType { get; }

        //* command timeout
        int CommandTimeout { get; }

        // parameters
        IDalCommandParameter[] ParameterCollection { get; }
    }

    // **************
    public interface IDalCommandParameter
    {
        //* ParameterDirection
        ParameterDirection Direction { get; }

        //* Database Type
        String DbTypeString { get; }

        //* UdtTypeName Specified
        Boolean UdtTypeNameSpecified { get; }

        //* UdtTypeName
        String UdtTypeName { get; }

        //* Presicion Specified
        Boolean PrecisionSpecified { get; }

        //* Precision
        Byte Precision { get; }

        //* Scale Specified
        Boolean ScaleSpecified { get; }

        //* Scale
        Byte Scale { get; }

        //* Size Specified
        Boolean SizeSpecified { get; }

        //* Size
        int Size { get; }

        //* Parameter Value
        Object ParameterValue { get; set; }

        //* Parameter Name
        String Name { get; }
    }

    // **************
    internal interface IDalCommandId
    {
        String FullName { get; }
    }
}
