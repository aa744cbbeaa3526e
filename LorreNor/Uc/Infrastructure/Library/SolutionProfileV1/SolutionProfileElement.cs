namespace LorreNor.Uc.Infrastructure.Library.SolutionProfileV1 {
    using System.Xml.Serialization;
    /// <content>
    /// Класс содержит описание корневого элемента схемы</content>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/pag/cab-profile")]
    [System.Xml.Serialization.XmlRootAttribute("SolutionProfile", Namespace="http://schemas.microsoft.com/pag/cab-profile", IsNullable=false)]
    public class SolutionProfileElement {
        /// <summary>
        /// Модули, для которых конфигурируется роль</summary>
        private ModuleInfoElement[] modulesField;
        /// <summary>
        /// Модули, для которых конфигурируется роль
        /// </summary>
        [XmlArrayItem("ModuleInfo", IsNullable = false)]
        public ModuleInfoElement[] Modules {
            get {
                return this.modulesField;
            }
            set {
                this.modulesField = value;
            }
        }
    }
}
