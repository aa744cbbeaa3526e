namespace LorreNor.Uc.Infrastructure.Library.SolutionProfileV1 {
    using System.Xml.Serialization;
    /// <content>
    /// Класс содержит описание элемента задания роли для сборки</content>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/pag/cab-profile")]
    public class ModuleInfoElement {
        /// <summary>
        /// Роли для сборки</summary>
        private RoleElement[] rolesField;
        /// <summary>
        /// Название файла сборки</summary>
        private string assemblyFileField;
        /// <summary>
        /// Наименование сборки</summary>
        private string assemblyNameField;
        /// <summary>
        /// Адрес обновления сборки</summary>
        private string updateLocationField;
        /// <summary>
        /// Роли для сборки
        /// </summary>
        [XmlArrayItem("Role", IsNullable = false)]
        public RoleElement[] Roles {
            get {
                return this.rolesField;
            }
            set {
                this.rolesField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AssemblyFile {
            get {
                return this.assemblyFileField;
            }
            set {
                this.assemblyFileField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AssemblyName {
            get {
                return this.assemblyNameField;
            }
            set {
                this.assemblyNameField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string UpdateLocation {
            get {
                return this.updateLocationField;
            }
            set {
                this.updateLocationField = value;
            }
        }
    }
}
