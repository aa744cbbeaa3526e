using LorreNor.GenericPlatform.Automation;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Контекст для контроллера, обрабатывющего запросы
    /// </summary>
    public class GenericContentControllerContext : GenericContext
    {
        /// <summary>
        /// Both adapters are built once in the constructor over this context's shared and private
        /// parameters, keyed by the controller name. SharedContext and PrivateContext always return
        /// these same instances.
        /// </summary>
        private readonly SharedContextAdapter sharedContextAdapter;
        private readonly PrivateContextAdapter privateContextAdapter;

        /// <summary>
        /// Создает новый контекст контроллера
        /// </summary>
        /// <param name="controllerName">Имя контроллера, так как он зарегистрирован в системе</param>
        public GenericContentControllerContext(string controllerName)
            : base(controllerName, new NamedParameters(), new NamedParameters())
        {
            // SharedParameters and PrivateParameters come from the base constructor, so the
            // adapters must be created after it has run.
            sharedContextAdapter = new SharedContextAdapter(controllerName, SharedParameters);
            privateContextAdapter = new PrivateContextAdapter(controllerName, PrivateParameters);
        }

        /// <summary>
        /// Контекст, данные которого разделяются между контроллерами внутри одного ContentControl'а. 
        /// Когда один из контроллеров вносит изменения в данные, новые значения становятся доступны
        /// всем остальным контроллерам внутри того же ContentControl'а (но не внутри вложенных)
        /// </summary>
        public IGenericSharedContext SharedContext
        {
            get { return sharedContextAdapter; }
        }
        
        /// <summary>
        /// Контекст, который содержит информацию, доступную только внутри контроллера.
        /// Все изменения видны только внутри этого же контроллера
        /// </summary>
        public IGenericPrivateContext PrivateContext
        {
            get { return privateContextAdapter; }
        }
    }
}
