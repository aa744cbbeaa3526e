using LorreNor.GenericPlatform.Automation;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Контекст ContentControl'а
    /// </summary>
    public class GenericContentControlContext : GenericContext
    {
        /// <summary>
        /// Создает новый контекст контент-контрола
        /// </summary>
        /// <param name="contextName">Имя контекста</param>
        public GenericContentControlContext(string contextName)
            : base(contextName, new NamedParameters(), new NamedParameters())
        {
        }
    }
}
