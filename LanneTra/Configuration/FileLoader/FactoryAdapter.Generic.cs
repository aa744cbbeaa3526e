/*
 * Runs an element's two typed steps: a factory turns the parent object into a building, then a
 * build step turns the building into the final element. Each step first casts its untyped input,
 * wraps it in a context struct with the element info, inner XML, logger and file path, calls the
 * delegate and reports success as a bool with the result in an out parameter. Failures are logged
 * and turned into false, and exceptions from the delegates do not leave these methods.
 */
namespace LanneTra.Configuration.FileLoader
{
    using System;

    internal class FactoryAdapter<TBuilding, TElement, TParent> : FactoryAdapter
    {
        private readonly FactoryHandler<TParent, TBuilding> factory;
        private readonly BuildHandler<TBuilding, TElement> build;
        /// <summary>
        /// Fixed in the constructor from the two delegates, the query and IsNeedInnerXml, the same
        /// inputs that Equals compares.
        /// </summary>
        private readonly int hashCode;

        public FactoryAdapter(FactoryHandler<TParent, TBuilding> factory,
                              BuildHandler<TBuilding, TElement> build,
                              XmlLoaderQuery query,
                              bool isNeedInnerXml)
            : base(factory.Method, build.Method, typeof(TBuilding), typeof(TElement), typeof(TParent), query, isNeedInnerXml)
        {
            this.factory = factory;
            this.build = build;

            // Same multiply-by-397 and XOR mixing as in ChildHandlerAdapter, here over four
            // values.
            hashCode = factory.GetHashCode();
            hashCode = (hashCode * 397) ^ build.GetHashCode();
            hashCode = (hashCode * 397) ^ query.GetHashCode();
            hashCode = (hashCode * 397) ^ isNeedInnerXml.GetHashCode();
        }

        public override bool TryCreateBuilding(object parent, ElementContext context,
                                               ParserLoggerContainer logger,
                                               string configurationFilePath,
                                               out object building)
        {
            TParent parentTyped = default;

            // A parent of the wrong type is a Critical internal error; building is set to null
            // because an out parameter must be assigned on every path.
            if (parent is TParent typedParent)
            {
                parentTyped = typedParent;
            }
            else
            {
                building = null;

                logger.LogCritical(
                    "Внутренняя ошибка. " +
                    $"Тип родителя '{parent.GetType().FullName}' не может быть приведён к типу '{ParentType.FullName}'");

                return false;
            }

            var factoryContext = new FactoryContext<TParent, TBuilding>(parentTyped, context, logger, configurationFilePath);

            try
            {
                building = factory(factoryContext);

                // A null from the factory is logged only as Information, not as an error, yet
                // still makes the method return false.
                if (building == null)
                {
                    logger.LogInfo($"Фабрика вернула null. Тип родителя: '{typeof(TParent).FullName}'.");

                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                building = null;

                logger.LogError(
                    "Ошибка при выполнении фабрики. " +
                    $"Тип родителя: '{typeof(TParent).FullName}.", exception);

                return false;
            }
        }

        public override bool TryBuild(object building, ElementContext context,
                                      ParserLoggerContainer logger,
                                      string configurationFilePath,
                                      out object element)
        {
            TBuilding buildingTyped = default;

            // Mirrors TryCreateBuilding: a wrong building type is Critical, a null element is
            // Information, an exception is Error, and element is null on every false path.
            if (building is TBuilding typedBuilding)
            {
                buildingTyped = typedBuilding;
            }
            else
            {
                element = null;

                logger.LogCritical(
                    "Внутренняя ошибка. " +
                    $"Объект, построенный фабрикой, с типом '{building.GetType().FullName}', " +
                    $"не может быть приведён к типу '{typeof(TBuilding).FullName}'.");

                return false;
            }

            var buildContext = new BuildContext<TBuilding>(buildingTyped, context, logger, configurationFilePath);

            try
            {
                element = build(buildContext);

                if (element == null)
                {
                    logger.LogInfo("При построении элемента метод build вернул null.");

                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                element = null;

                logger.LogError("Ошибка при построении элемента.", exception);

                return false;
            }
        }

        public override bool Equals(FactoryAdapter other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two adapters are equal only with the same three type arguments, the same
            // IsNeedInnerXml, the same target and method for both delegates and an equal query.
            return
                other is FactoryAdapter<TBuilding, TElement, TParent> typedFactory
                && IsNeedInnerXml == typedFactory.IsNeedInnerXml
                && factory.Target == typedFactory.factory.Target
                && factory.Method == typedFactory.factory.Method
                && build.Target == typedFactory.build.Target
                && build.Method == typedFactory.build.Method
                && Query.Equals(typedFactory.Query);
        }

        public override int GetHashCode()
        {
            return hashCode;
        }
    }
}
