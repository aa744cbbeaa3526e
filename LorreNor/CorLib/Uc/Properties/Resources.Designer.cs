namespace LorreNor.CorLib.Uc.Properties {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгим типом для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorreNor.CorLib.Uc.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгим типом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сервисы модулей уже были зарегистрированы..
        /// </summary>
        internal static string AddServicesCalled {
            get {
                return ResourceManager.GetString("AddServicesCalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ArrowLeftBlue {
            get {
                object obj = ResourceManager.GetObject("ArrowLeftBlue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ArrowRightBlue {
            get {
                object obj = ResourceManager.GetObject("ArrowRightBlue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ArrowUpBlue {
            get {
                object obj = ResourceManager.GetObject("ArrowUpBlue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap cancel16 {
            get {
                object obj = ResourceManager.GetObject("cancel16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Collapse {
            get {
                object obj = ResourceManager.GetObject("Collapse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Не найдена зависимая сборка: {0}. .
        /// </summary>
        internal static string DependencyNotFound {
            get {
                return ResourceManager.GetString("DependencyNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Модуль {0} уже был добавлен..
        /// </summary>
        internal static string DuplicatedModule {
            get {
                return ResourceManager.GetString("DuplicatedModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Модуль {0} не удалось загрузить.
        ///Дополнительная информация:
        ///{1}.
        /// </summary>
        internal static string FailedToLoadModule {
            get {
                return ResourceManager.GetString("FailedToLoadModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap favorites16 {
            get {
                object obj = ResourceManager.GetObject("favorites16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap find {
            get {
                object obj = ResourceManager.GetObject("find", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap folder_open {
            get {
                object obj = ResourceManager.GetObject("folder_open", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap folder_view {
            get {
                object obj = ResourceManager.GetObject("folder_view", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap FontDecrease {
            get {
                object obj = ResourceManager.GetObject("FontDecrease", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap FontIncrease {
            get {
                object obj = ResourceManager.GetObject("FontIncrease", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap gear_time {
            get {
                object obj = ResourceManager.GetObject("gear_time", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap hourglass1 {
            get {
                object obj = ResourceManager.GetObject("hourglass1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap imgAddFavorite {
            get {
                object obj = ResourceManager.GetObject("imgAddFavorite", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap imgCopy {
            get {
                object obj = ResourceManager.GetObject("imgCopy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap imgGearView {
            get {
                object obj = ResourceManager.GetObject("imgGearView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap imgRefresh {
            get {
                object obj = ResourceManager.GetObject("imgRefresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap imgRemoveFavorite {
            get {
                object obj = ResourceManager.GetObject("imgRemoveFavorite", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Неверный xml-файл конфигурации решения..
        /// </summary>
        internal static string InvalidSolutionProfileSchema {
            get {
                return ResourceManager.GetString("InvalidSolutionProfileSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap LogError_16 {
            get {
                object obj = ResourceManager.GetObject("LogError_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap LogInfo_16 {
            get {
                object obj = ResourceManager.GetObject("LogInfo_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Добавлен модуль {0}.
        /// </summary>
        internal static string LogModuleAdded {
            get {
                return ResourceManager.GetString("LogModuleAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Загружена сборка {0} для модуля {1}.
        /// </summary>
        internal static string LogModuleAssemblyLoaded {
            get {
                return ResourceManager.GetString("LogModuleAssemblyLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap LogWarning_16 {
            get {
                object obj = ResourceManager.GetObject("LogWarning_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ошибка.
        /// </summary>
        internal static string MessageBox_Error {
            get {
                return ResourceManager.GetString("MessageBox_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Информация.
        /// </summary>
        internal static string MessageBox_Information {
            get {
                return ResourceManager.GetString("MessageBox_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Вопрос.
        /// </summary>
        internal static string MessageBox_Question {
            get {
                return ResourceManager.GetString("MessageBox_Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Предупреждение.
        /// </summary>
        internal static string MessageBox_Warning {
            get {
                return ResourceManager.GetString("MessageBox_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Модуль {0} не найден в каталоге модулей {1}..
        /// </summary>
        internal static string ModuleNotFound {
            get {
                return ResourceManager.GetString("ModuleNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Метод запуска модуля уже был выполнен..
        /// </summary>
        internal static string ModuleStartCalled {
            get {
                return ResourceManager.GetString("ModuleStartCalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Note {
            get {
                object obj = ResourceManager.GetObject("Note", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap NoteDel {
            get {
                object obj = ResourceManager.GetObject("NoteDel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream NOTIFY {
            get {
                return ResourceManager.GetStream("NOTIFY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Не передано имя пользователя для аутентификации в UCMI..
        /// </summary>
        internal static string NoUserProvidedForAuthentication {
            get {
                return ResourceManager.GetString("NoUserProvidedForAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap progressIndicator {
            get {
                object obj = ResourceManager.GetObject("progressIndicator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на у модуля {0} Не найдена зависимая сборка {1}.
        /// </summary>
        internal static string ReferencedAssemblyNotFound {
            get {
                return ResourceManager.GetString("ReferencedAssemblyNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сервис {0} уже был добавлен в рабочий процесс.
        /// </summary>
        internal static string ServiceAdded {
            get {
                return ResourceManager.GetString("ServiceAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сервис {0} с алиасом {1} был добавлен в контекст по запросу..
        /// </summary>
        internal static string ServiceAddedOnDemand {
            get {
                return ResourceManager.GetString("ServiceAddedOnDemand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SmallBublik {
            get {
                object obj = ResourceManager.GetObject("SmallBublik", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Byte[].
        /// </summary>
        internal static byte[] SolutionProfileV1 {
            get {
                object obj = ResourceManager.GetObject("SolutionProfileV1", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Byte[].
        /// </summary>
        internal static byte[] SolutionProfileV2 {
            get {
                object obj = ResourceManager.GetObject("SolutionProfileV2", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ошибка локализации..
        /// </summary>
        internal static string Str_LocalizationError {
            get {
                return ResourceManager.GetString("Str_LocalizationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Файл локализации {0} не найден.
        ///Дополнительная информация: {1}.
        /// </summary>
        internal static string Str_LocalizationFileNotFound {
            get {
                return ResourceManager.GetString("Str_LocalizationFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Аоткрытие панелей задач. Вносятся изменения в общие параметры интерфейса.
        /// </summary>
        internal static string Str_ShellLayoutViewOptionsDescription {
            get {
                return ResourceManager.GetString("Str_ShellLayoutViewOptionsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Общие параметры интерфейса пользователя.
        /// </summary>
        internal static string Str_ShellLayoutViewOptionsName {
            get {
                return ResourceManager.GetString("Str_ShellLayoutViewOptionsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внесение изменений в общие параметры интерфейса пользователя.
        /// </summary>
        internal static string Str_ShellOptionsDescription {
            get {
                return ResourceManager.GetString("Str_ShellOptionsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Общие параметры интерфейса пользователя.
        /// </summary>
        internal static string Str_ShellOptionsUfName {
            get {
                return ResourceManager.GetString("Str_ShellOptionsUfName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Восстановление последней сохраненной конфигурации приложения при запуске.
        /// </summary>
        internal static string Str_ShellOptionUseLastSaveStateDescription {
            get {
                return ResourceManager.GetString("Str_ShellOptionUseLastSaveStateDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Высота окна приложения при запуске.
        /// </summary>
        internal static string Str_ShellOptionWindowHeghtDescription {
            get {
                return ResourceManager.GetString("Str_ShellOptionWindowHeghtDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Окно приложения будет развернуто при запуске до полноэкранного режима.
        /// </summary>
        internal static string Str_ShellOptionWindowStateMaximizedDescription {
            get {
                return ResourceManager.GetString("Str_ShellOptionWindowStateMaximizedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Окно приложения будет развернуто на весь экран при запуске..
        /// </summary>
        internal static string Str_ShellOptionWindowStateMaximizedOnStartNameDescription {
            get {
                return ResourceManager.GetString("Str_ShellOptionWindowStateMaximizedOnStartNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ширина окна приложения при запуске.
        /// </summary>
        internal static string Str_ShellOptionWindowWidthDescription {
            get {
                return ResourceManager.GetString("Str_ShellOptionWindowWidthDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Левая координата окна приложения при запуске.
        /// </summary>
        internal static string Str_ShellOptionWindowXPositionDescription {
            get {
                return ResourceManager.GetString("Str_ShellOptionWindowXPositionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Верхняя координата окна приложения при запуске.
        /// </summary>
        internal static string Str_ShellOptionWindowYPositionDescription {
            get {
                return ResourceManager.GetString("Str_ShellOptionWindowYPositionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внесение изменений в параметры для работы с панелями задач.
        /// </summary>
        internal static string TaskPanesOptionsDescription {
            get {
                return ResourceManager.GetString("TaskPanesOptionsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Настройки списка заданий на панелей задач.
        /// </summary>
        internal static string TaskPanesOptionsUfName {
            get {
                return ResourceManager.GetString("TaskPanesOptionsUfName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Задержка при появлении всплывающей подсказки над активным заданием. Указывается в секунда.
        /// </summary>
        internal static string TaskPanesTaskToolTipInitialDelayOptionsDescription {
            get {
                return ResourceManager.GetString("TaskPanesTaskToolTipInitialDelayOptionsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Задержка всплывающей подсказки для активного задания.
        /// </summary>
        internal static string TaskPanesTaskToolTipInitialDelayOptionsUfName {
            get {
                return ResourceManager.GetString("TaskPanesTaskToolTipInitialDelayOptionsUfName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Не удалось найти пользователя в хранилище пользователей МИ..
        /// </summary>
        internal static string UserNotFoundMessage {
            get {
                return ResourceManager.GetString("UserNotFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap webPage_16 {
            get {
                object obj = ResourceManager.GetObject("webPage_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
