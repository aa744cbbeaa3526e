namespace LorreNor.Uc.Infrastructure.Library.SolutionProfileV1 {
    /// <content>
    /// Класс содержит описание элемента роли для сборки</content>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/pag/cab-profile")]
    public class RoleElement {
        /// <summary>
        /// Разрешенная роль</summary>
        private string allowField;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Allow {
            get {
                return this.allowField;
            }
            set {
                this.allowField = value;
            }
        }
    }
}
