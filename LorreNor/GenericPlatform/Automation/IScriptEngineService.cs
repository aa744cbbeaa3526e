using System;
using System.IO;
using LorreNor.GenericPlatform.Model.Common.Expressions;

namespace LorreNor.GenericPlatform.Automation
{
    /// <summary>Сервис выполнения сценариев.</summary>
    public interface IScriptEngineService : IDisposable
    {
        /// <summary>Создаёт параметры выполнения.</summary>
        ScriptExecutionParameters CreaExecutionParameters();

        /// <summary>Пытается получить язык сценариев по имени.</summary>
        /// <param name="languageName">Имя языка.</param>
        /// <param name="language">Язык сценариев.</param>
        bool TryGetLanguage(String languageName, out ScriptLanguage language);

        /// <summary>Создаёт дерево выражений из текста сценария.</summary>
        /// <param name="language">Язык сценария.</param>
        /// <param name="script">Текст сценария.</param>
        ExpressionTree CreateExpressionTree(ScriptLanguage language, String script);

        /// <summary>Создаёт дерево выражений из потока сценария.</summary>
        /// <param name="language">Язык сценария.</param>
        /// <param name="scriptReader">Поток сценария.</param>
        ExpressionTree CreateExpressionTree(ScriptLanguage language, TextReader scriptReader);

        /// <summary>Выполняет дерево выражений.</summary>
        /// <param name="expressionTree">Дерево выражений.</param>
        /// <param name="executionParameters">Параметры выполнения.</param>
        ScriptExecutionResult Execute(ExpressionTree expressionTree, ScriptExecutionParameters executionParameters);

        /// <summary>Выполняет команду.</summary>
        /// <param name="commandNamespace">Пространство имён команды.</param>
        /// <param name="commandName">Имя команды.</param>
        /// <param name="executionParameters">Параметры выполнения.</param>
        object ExecuteCommand(String commandNamespace, String commandName, ScriptExecutionParameters executionParameters);
    }
}
