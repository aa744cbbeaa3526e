namespace LorreNor.Shared
{
    using System;

    /// <summary>Объект для защиты управляемых ресурсов, IDisposable.Dispose() будет вызван при восстановлении.</summary>
    public sealed class DisposableResourceRecovery : IRequiresRecovery
    {
        /// <summary>Управляемый ресурс, будет очищен.</summary>
        private readonly IDisposable envi;


        /// <summary>Инициализирует экземпляр класса <see cref="DisposableResourceRecovery"/>.</summary>
        /// <param name="res">Ресурс.</param>
        /// <exception cref="ArgumentNullException"><paramref name="res"/> равен null.</exception>
        public DisposableResourceRecovery(IDisposable res)
        {
            if (res == null)
                throw new ArgumentNullException("res");

            // The resource is disposed on every Recover call; the object keeps no record of a
            // previous call.
            this.envi = res;
        }


        /// <summary>Восстанавливает управляемый ресурс, устанавливаемый в конструкторе, вызовом IDisposable.Dispose().</summary>
        void IRequiresRecovery.Recover() => this.envi.Dispose();
    }
}
