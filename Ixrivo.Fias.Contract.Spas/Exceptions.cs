using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Нет записи
    /// </summary>
    [Serializable]
    public class ObjectNotFoundException : Exception
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ObjectNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Операция невыполнима по правилам БД
    /// </summary>
    [Serializable]
    public class OperationNotApplicableException : Exception 
    {
        /// <summary>
        /// constructor
        /// </summary>
        public OperationNotApplicableException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Ошибка HTTP 429
    /// </summary>
    [Serializable]
    public class TooMuchRequestsException : Exception
    {
        /// <summary>
        /// constructor
        /// </summary>
        public TooMuchRequestsException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Ошибка HTTP 403
    /// </summary>
    [Serializable]
    public class PermissionDeniedException : Exception
    {
        /// <summary>
        /// constructor
        /// </summary>
        public PermissionDeniedException(string message) : base(message)
        {
        }
    }
}
