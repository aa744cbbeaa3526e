/*
 * Base for script modules that are invoked remotely by function name with serialized parameters.
 * ExecuteFunctionInternal forwards each call to the overridable ExecuteFunction.
 */
using System;

namespace LorreNor.GenericPlatform
{
    public abstract class  WebBrowserScriptModule
    {
        protected WebBrowserScriptModule(WebBrowserEnvironment environment)
        {
            Environment = environment;
        }

        /// <summary>
        /// Состояние доменного окружения
        /// </summary>
        public WebBrowserEnvironment Environment { get; }

        protected virtual string ExecuteFunction(string functionName, string serializedParameters)
        {
            // Unless overridden, every function name is rejected with NotSupportedException.
            throw new NotSupportedException($"Функция с именем: [{functionName}] не поддерживается.");
        }

        /// <summary>
        /// Метод предусмотрен для удаленного вызова объекта
        /// </summary>
        internal string ExecuteFunctionInternal(string functionName, string serializedParameters)
        {
            return ExecuteFunction(functionName, serializedParameters);
        }
    }
}
