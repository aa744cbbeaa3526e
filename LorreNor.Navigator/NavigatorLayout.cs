namespace LorreNor.Navigator
{
    /// <summary>
    /// Режим расположения элементов в <see cref="Navigator"/>.
    /// </summary>
    public enum NavigatorLayout
    {
        /// <summary>
        /// Сетка и Диалоги совпадают по размерам.
        /// Кнопка иконка скроллинговой Ленты совмещена с кнопкой Filter.
        /// Описана в [US :: LorreNor.Navigator] «Application Record :: Navigator 2012 .docx]
        /// </summary>
        Simple = 0,
        /// <summary>
        /// Описана в [US :: LorreNor.Navigator] «Кнопка вызова Диалогов управляющего списка.docx]
        /// </summary>
        [System.Obsolete("Свойство устарело")]
        LeftToRigth = Horizontal,
        /// <summary>
        /// RightToLeft and LeftToRigth share the value 1 with Horizontal, so they are
        /// indistinguishable at run time. ToString and switch statements see only one value.
        /// </summary>
        [System.Obsolete("Свойство устарело")]
        RightToLeft = Horizontal,

        /// <summary>
        /// TopToBottom and BottomToTop share the value 2 with Vertical. Code that compares against
        /// the obsolete names therefore behaves exactly like code that compares against Vertical.
        /// </summary>
        [System.Obsolete("Свойство устарело")]
        TopToBottom = Vertical,
        [System.Obsolete("Свойство устарело")]
        BottomToTop = Vertical,

        /// <summary>
        /// These values are fixed explicitly because the obsolete aliases above are defined through
        /// them. Simple stays 0, so it is also the default value of an uninitialised
        /// NavigatorLayout field.
        /// </summary>
        Horizontal = 1,
        Vertical = 2
    }
}
