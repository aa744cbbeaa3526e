namespace Microsoft.Practices.CompositeUI.Commands
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The two command names are carried through serialization under the keys "CommandName" and
    /// "UserFriendlyCommandName". GetObjectData and the protected constructor must use the same
    /// keys.
    /// </summary>
    [Serializable]
    public class CommandException : Exception
    {
        /// <summary>
        /// Never null: every constructor substitutes an empty string.
        /// </summary>
        private readonly string commandName;
        private readonly string userFriendlyCommandName;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class.
        /// </summary>
        public CommandException()
        {
            this.commandName = string.Empty;
            this.userFriendlyCommandName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CommandException(string message)
            : base(message)
        {
            this.commandName = string.Empty;
            this.userFriendlyCommandName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CommandException(string message, string commandName, string commandDescription)
            : base(message)
        {
            // commandDescription is stored as the user-friendly name, and null becomes an empty
            // string.
            this.commandName = commandName ?? string.Empty;
            this.userFriendlyCommandName = commandDescription ?? string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.commandName = string.Empty;
            this.userFriendlyCommandName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandException(string message, string commandName, string commandDescription, Exception innerException)
            : base(message, innerException)
        {
            this.commandName = commandName ?? string.Empty;
            this.userFriendlyCommandName = commandDescription ?? string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info"/> parameter is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"/> is zero (0).</exception>
        protected CommandException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // SerializationInfo.GetString throws SerializationException when a key is absent, so
            // data written without these two entries cannot be read back.
            this.commandName = info.GetString("CommandName") ?? string.Empty;
            this.userFriendlyCommandName = info.GetString("UserFriendlyCommandName") ?? string.Empty;
        }

        /// <summary>
        /// Sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info"/> parameter is null.</exception>
        /// <exception cref="T:System.Security.Permissions.SecurityPermission">
        ///   <PermissionSet class="System.Security.NamedPermissionSet" version="1" Unrestricted="true"/>
        /// </exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Checked here so the exception names "info" before any base work is done.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The base writes message, inner exception and other standard fields first; the two
            // command names are appended after.
            base.GetObjectData(info, context);
            info.AddValue("CommandName", this.commandName, typeof (string));
            info.AddValue("UserFriendlyCommandName", this.userFriendlyCommandName, typeof (string));
        }

        /// <summary>
        /// Empty string, not null, when no name was given.
        /// </summary>
        public string CommandName
        {
            get
            {
                return this.commandName;
            }
        }

        public string UserFriendlyCommandName
        {
            get
            {
                return this.userFriendlyCommandName;
            }
        }
    }
}
