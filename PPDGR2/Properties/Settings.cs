using System.Configuration;

namespace PPDGR2.Properties
{
    /// <summary>
    /// User settings of PPDGR2, kept in the user's config file: the working folders (reference files
    /// with the XSD schemas and print templates, exported files, application files), the online PDF
    /// switch for form Р13014, the signing certificate's thumbprint and signer kind, and the address
    /// (FIAS) service used when an application XML is imported.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Каталог справочников (XSD\ and Print\ below it).</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Spr_path
        {
            get { return (string)this["Spr_path"]; }
            set { this["Spr_path"] = value; }
        }

        /// <summary>Каталог выгружаемых файлов.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Out_path
        {
            get { return (string)this["Out_path"]; }
            set { this["Out_path"] = value; }
        }

        /// <summary>Каталог файлов заявлений (*.dg2).</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Doc_path
        {
            get { return (string)this["Doc_path"]; }
            set { this["Doc_path"] = value; }
        }

        /// <summary>Печать формы Р13014 через on-line сервис (PDF).</summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool PDF
        {
            get { return (bool)this["PDF"]; }
            set { this["PDF"] = value; }
        }

        /// <summary>Отпечаток (SHA1) сертификата подписи контейнера.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Sha1
        {
            get { return (string)this["Sha1"]; }
            set { this["Sha1"] = value; }
        }

        /// <summary>Кто подписывает контейнер (заявитель, нотариус ...).</summary>
        [UserScopedSetting, DefaultSettingValue("Заявитель")]
        public string Signer_Type
        {
            get { return (string)this["Signer_Type"]; }
            set { this["Signer_Type"] = value; }
        }

        /// <summary>Адрес сервиса ФИАС для разбора адресов при загрузке XML.</summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1/spas")]
        public string FIAS_URL
        {
            get { return (string)this["FIAS_URL"]; }
            set { this["FIAS_URL"] = value; }
        }
    }
}
