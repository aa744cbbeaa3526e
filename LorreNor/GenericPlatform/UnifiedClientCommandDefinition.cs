namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает стандартные параметры команд интерфейса.</summary>
    public abstract class UnifiedClientCommandDefinition : GenericCommandDefinition
    {
        #region .ctor

        /// <summary>Создает доступ к стандартным параметрам команд интерфейса.</summary>
        protected UnifiedClientCommandDefinition()
        {
            // The base constructor runs before the derived one, so these four parameters are added
            // before any parameter of a concrete command.
            DisplayName   = this.AddParameter<GenericCommandParameter<string>>(new GenericCommandParameter<string>("DisplayName"));
            // Description uses its own parameter type, so its key has the form
            // "Description[…DescriptionParameter]" rather than the generic type name.
            Description    = this.AddParameter<DescriptionParameter>(new DescriptionParameter("Description"));
            StartDateTime = this.AddParameter<GenericCommandParameter<System.DateTime>>(new GenericCommandParameter<System.DateTime>("StartDateTime"));
            Form          = this.AddParameter<GenericCommandParameter<string>>(new GenericCommandParameter<string>("Form"));
        }

        #endregion

        #region Properties

        /// <summary>Возвращает ссылку на параметр <c>DisplayName</c>, содержащий наименование команды.</summary>
        /// <value>Параметр, описывающий наименование команды.</value>
        public GenericCommandParameter<string> DisplayName { get; }

        /// <summary>Возвращает ссылку на параметр <c>Description</c>, содержащий описание команды.</summary>
        /// <value>Параметр, описывающий описание команды.</value>
        public DescriptionParameter Description { get; }

        /// <summary>Возвращает ссылку на параметр <c>StartDateTime</c>, определяющий серверное время на момент старта команды.</summary>
        /// <value>Параметр, определяющий серверное время на момент старта команды.</value>
        public GenericCommandParameter<System.DateTime> StartDateTime { get; }

        #endregion

        #region Parameters

        /// <summary>Возвращает ссылку на параметр <c>Form</c>, признак вызова из формы.</summary>
        /// <value>Параметр, содержащий признак вызова из формы.</value>
        public GenericCommandParameter<string> Form { get; }

        #endregion
    }
}
