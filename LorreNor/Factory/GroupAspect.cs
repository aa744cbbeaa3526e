namespace LorreNor.Factory
{
    /// <summary>перечень допустимых значений ключа $Group</summary>
    public enum GroupAspect
    {
        /// <summary>без группы</summary>
        Other = 0,

        /// <summary>Core Group</summary>
        Core = 1,

        /// <summary>Security Group</summary>
        [System.Obsolete("Неиспользуемый элемент CommonComponents.Factory.", true)]
        Security = 2,

        /// <summary>Infra Group</summary>
        Infra = 3,

        /// <summary>Process Flow Group</summary>
        [System.Obsolete("Неиспользуемый элемент CommonComponents.Factory.", true)]
        ProcessFlow = 4,

        /// <summary>Abs Group</summary>
        [System.Obsolete("Неиспользуемый элемент CommonComponents.Factory.", true)]
        Abs = 5,

        /// <summary>System Group: системные типы платформы</summary>
        System = 6,

        /// <summary>Singleton Group: типы, создаваемые в единственном экземпляре</summary>
        Singleton = 7,

        /// <summary>Primary Group: основные типы прикладных компонентов</summary>
        Primary = 8
    }
}
