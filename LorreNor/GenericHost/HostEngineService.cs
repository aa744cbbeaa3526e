using System;
using System.Collections.Generic;

#nullable enable

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Сервис администрирования процесса хоста: приложение передает ему метод своего выполнения
    /// (<see cref="SetRunMethod"/>), хост выполняет его (<see cref="Run"/>) и по завершении снимает окружения,
    /// зарегистрированные приложением (<see cref="RegisterEnvironment"/>), в обратном порядке.
    /// </summary>
    public sealed class HostEngineService : IHostEngineService
    {
        private readonly List<EnvironmentShell> environments = new List<EnvironmentShell>();
        private Action? runMethod;

        public HostEngineService(string hostName, IPublishedServices hostPublishedServices, string startMode)
        {
            this.HostName = hostName ?? throw new ArgumentNullException(nameof(hostName));
            this.HostPublishedServices = hostPublishedServices ?? throw new ArgumentNullException(nameof(hostPublishedServices));
            this.StartMode = startMode;
            this.Stage = HostEngineServiceStage.Activated;
        }

        public string HostName { get; }

        public IPublishedServices HostPublishedServices { get; }

        public string StartMode { get; }

        public HostEngineServiceStage Stage { get; private set; }

        /// <summary>
        /// Окружения, зарегистрированные приложением (в порядке регистрации).
        /// </summary>
        public IList<EnvironmentShell> Environments
        {
            get
            {
                lock (this.environments)
                    return this.environments.ToArray();
            }
        }

        /// <summary>
        /// Задает метод выполнения приложения (цикл сообщений оболочки). Метод задается один раз.
        /// </summary>
        public void SetRunMethod(Action method)
        {
            if (method == null) throw new ArgumentNullException(nameof(method));
            if (this.runMethod != null)
                throw new InvalidOperationException("Метод выполнения приложения хоста [" + this.HostName + "] уже задан.");
            this.runMethod = method;
            this.Stage = HostEngineServiceStage.ApplicationHostReady;
        }

        /// <summary>
        /// Регистрирует окружение приложения: хост освобождает его при завершении.
        /// </summary>
        public void RegisterEnvironment(EnvironmentShell environment)
        {
            if (environment == null) throw new ArgumentNullException(nameof(environment));
            lock (this.environments)
            {
                if (!this.environments.Contains(environment))
                    this.environments.Add(environment);
            }
        }

        /// <summary>
        /// Выполняет метод приложения в текущем потоке и, когда он завершится, освобождает зарегистрированные окружения.
        /// Возвращает <see langword="false"/>, если приложение не задало метод выполнения.
        /// </summary>
        public bool Run()
        {
            var method = this.runMethod;
            if (method == null)
                return false;
            try
            {
                method();
            }
            finally
            {
                this.Stage = HostEngineServiceStage.ApplicationHostUnloaded;
                EnvironmentShell[] registered;
                lock (this.environments)
                {
                    registered = this.environments.ToArray();
                    this.environments.Clear();
                }

                for (var i = registered.Length - 1; i >= 0; i--)
                    registered[i].Dispose();
                this.Stage = HostEngineServiceStage.DeActivated;
            }

            return true;
        }
    }
}
