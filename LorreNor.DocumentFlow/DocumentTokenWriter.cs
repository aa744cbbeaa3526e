using System;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Предоставляет возможность предварительной конфигурации маркера, для передачи обработчику
    /// документопотока.
    /// </summary>
    public sealed class DocumentTokenWriter
    {
        private readonly DocumentToken token;

        /// <summary>
        /// Маркер, конфигурация которого изменяется при помощи данного объекта.
        /// </summary>
        public DocumentToken Token => this.token;

        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="token">
        /// Маркер, конфигурация которого будет изменяться при помощи данного объекта.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="token"/> - пустая ссылка.
        /// </exception>
        internal DocumentTokenWriter(DocumentToken token)
        {
            // A null token is rejected here, so SetPolicy can use this.token without a check.
            this.token = token ?? throw new ArgumentNullException(nameof(token));
        }

        /// <summary>
        /// The policy is added to the token's own Policies collection, so the change shows directly
        /// on Token. Each call adds another entry, and nothing is filtered here.
        /// </summary>
        public void SetPolicy(DocumentPolicy policy)
        {
            this.token.Policies.Add(policy);
        }
    }
}
