/*
 * Describes one contract-to-implementation binding that catalogs publish. CreateInstance builds
 * the implementation by reflection from the given arguments and turns reflection failures into
 * InvalidOperationException naming both types; the generic subclass fixes both types at compile
 * time.
 */
using System;

#nullable enable

namespace LorreNor.Factory
{
    /// <summary>
    /// Фабрика типа, публикуемая каталогом типов (<see cref="TypeCatalogBase"/>): связывает контракт с реализацией.
    /// </summary>
    public abstract class TypeFactory
    {
        protected TypeFactory(Type contractType, Type implementationType, string? name)
        {
            this.ContractType = contractType ?? throw new ArgumentNullException(nameof(contractType));
            this.ImplementationType = implementationType ?? throw new ArgumentNullException(nameof(implementationType));
            // A null name becomes empty, which ToString relies on to leave out the name part.
            this.Name = name ?? string.Empty;
        }

        /// <summary>
        /// Контракт.
        /// </summary>
        public Type ContractType { get; }

        /// <summary>
        /// Тип реализации.
        /// </summary>
        public Type ImplementationType { get; }

        /// <summary>
        /// Имя фабрики (может быть пустым).
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Создает экземпляр реализации конструктором, подходящим под аргументы.
        /// </summary>
        public object CreateInstance(params object?[] arguments)
        {
            try
            {
                // With a null binder, the runtime picks the constructor, public or not, whose
                // parameters match the argument types; null arguments select the parameterless
                // one.
                return Activator.CreateInstance(this.ImplementationType,
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.CreateInstance,
                    null, arguments ?? new object?[0], null);
            }
            catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException != null)
            {
                // Exceptions thrown inside the constructor arrive wrapped in
                // TargetInvocationException; the inner one becomes the cause, so callers see the
                // actual error.
                throw new InvalidOperationException("Ошибка создания экземпляра типа [" + this.ImplementationType + "] для контракта [" + this.ContractType + "].", ex.InnerException);
            }
            catch (MissingMethodException ex)
            {
                throw new InvalidOperationException("Тип [" + this.ImplementationType + "] не имеет конструктора для переданных аргументов (контракт [" + this.ContractType + "]).", ex);
            }
        }

        /// <summary>
        /// For contract IRepo implemented by Ns.Repo and named "sql", this gives "IRepo -&gt;
        /// Ns.Repo (sql)"; an unnamed factory has no parentheses.
        /// </summary>
        public override string ToString() => this.ContractType.Name + " -> " + this.ImplementationType.FullName + (this.Name.Length > 0 ? " (" + this.Name + ")" : string.Empty);
    }

    /// <summary>
    /// Фабрика реализации <typeparamref name="TImplementation"/> контракта <typeparamref name="TContract"/>.
    /// </summary>
    public sealed class TypeFactory<TContract, TImplementation> : TypeFactory
        where TImplementation : TContract
    {
        /// <summary>
        /// The constraint TImplementation : TContract guarantees at compile time that the
        /// implementation satisfies the contract, which the non-generic base does not check.
        /// </summary>
        public TypeFactory()
            : base(typeof(TContract), typeof(TImplementation), null)
        {
        }

        public TypeFactory(string name)
            : base(typeof(TContract), typeof(TImplementation), name)
        {
        }
    }
}
