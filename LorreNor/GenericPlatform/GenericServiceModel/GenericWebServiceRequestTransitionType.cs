namespace LorreNor.GenericPlatform.GenericServiceModel
{
    /// <summary>Перечисление типов контекста IGenericCommunicationRequestContext и IGenericCommunicationResponseContext</summary>
    [global::System.FlagsAttribute()]
    internal enum GenericWebServiceRequestTransitionType : uint
    {

        /// <summary>Пользователь перешел по ссылке.</summary>
        LinkClicked = 0,

        /// <summary>Явный запрос страницы, например, ввод URL в строке URL.</summary>
        Explicit = 1,

        /// <summary>
        /// Автоматический запрос фрейма из объекта более высокого уровня. Этот тип перехода
        /// используется, когда обозреватель должен вернуться к предыдущей странице, если этот переход готовился к завершению. 
        /// </summary>
        AutoSubFrame = 3,

        /// <summary>Ручной запрос фрейма.</summary>
        ManualSubFrame = 4,

        /// <summary>Отправка HTML-формы.</summary>
        FormSubmit = 7,

        /// <summary>Обновление страницы. </summary>
        Reload = 8,

        /// <summary>Маска значений источника (первые 8 бит), если требуется. </summary>
        SourceMask = 0xFF,

        /// <summary>
        /// Переход должен быть блокирован. Переходы такого вида обычно не происходят, но теоретически могут, если была найдена ошибка типа сообщения. 
        /// </summary>
        Blocked = 0x00800000,

        /// <summary>Флаг, который указывает, что пользователь набрал URL в панели &quot;Address&quot; или использовал команды &quot;Следующая&quot; и &quot;Назад&quot;.</summary>
        ForwardBack = 0x01000000,

        /// <summary>Переход является первым по цепочке.</summary>
        ChainStart = 0x10000000,

        /// <summary>Переход является последним по цепочке.</summary>
        ChainEnd = 0x20000000,

        /// <summary>
        /// Конечный URL был сгенерирован методом перенаправления на стороне клиента. Сюда могут быть включены перенаправление
        /// AJAX и скриптовое перенаправление. Коды состояния клиента перенаправления в HTTP (например, 301 "Перемещен навсегда")
        /// определяются значением <see cref="ServerRedirect"/>. 
        /// </summary>
        ClientRedirect = 0x40000000,

        /// <summary>Конечный URL был сгенерирован методом перенаправления. Сюда включены коды состояния клиента перенаправления в HTTP (например, 301 &quot;Перемещен навсегда&quot;). </summary>
        ServerRedirect = 0x80000000,

        /// <summary>Переход был инициирован перенаправлением (на стороне клиента или сервера).</summary>
        IsRedirect = 0xc0000000,

        /// <summary>Маска всех флагов переходов (начиная с бита 8). Нужно использовать, если требуется маска всех значений этого перечислителя. </summary>
        QualifierMask = 0xFFFFFF00
    }
}
