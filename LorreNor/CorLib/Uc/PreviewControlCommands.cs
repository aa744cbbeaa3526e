/*
 * Shared WPF routed commands for preview controls: page navigation, all, odd or even page views,
 * and clockwise rotation. Each public property looks up its command in one static dictionary, so
 * every caller gets the same RoutedUICommand instance and bindings in different controls refer to
 * one command.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace LorreNor.CorLib.Uc
{
    public static class PreviewControlCommands
    {
        /// <summary>
        /// Built once, on first use of the class. Each entry pairs the display text with the
        /// command name and gives this class as the owner type. The name constants below can be
        /// used here because const values are fixed at compile time, not by field order.
        /// </summary>
        private static Dictionary<string, RoutedUICommand> commands =
            new Dictionary<string, RoutedUICommand>()
            {
                {ViewAllPageCommandName, new RoutedUICommand("Показать все страницы", ViewAllPageCommandName, typeof(PreviewControlCommands)) },
                {ViewOddPageCommandName, new RoutedUICommand("Показать нечётные страницы", ViewOddPageCommandName, typeof(PreviewControlCommands)) },
                {ViewEvenPageCommandName, new RoutedUICommand("Показать чётные страницы", ViewEvenPageCommandName, typeof(PreviewControlCommands)) },
                {RotateImageClockWiseCommandName, new RoutedUICommand("Повернуть изображение", RotateImageClockWiseCommandName, typeof(PreviewControlCommands)) },
                {FirstPageCommandName, new RoutedUICommand("Первая страница", FirstPageCommandName, typeof(PreviewControlCommands)) },
                {PreviousPageCommandName, new RoutedUICommand("Предыдущая страница", PreviousPageCommandName, typeof(PreviewControlCommands)) },
                {NextPageCommandName, new RoutedUICommand("Следующая страница", NextPageCommandName, typeof(PreviewControlCommands)) },
                {LastPageCommandName, new RoutedUICommand("Последняя страница", LastPageCommandName, typeof(PreviewControlCommands)) },
            };

        private const string ViewAllPageCommandName = "ViewAllPages";

        public static RoutedUICommand ViewAllPages
        {
            // An indexer lookup throws KeyNotFoundException for an unknown key; every property
            // here reads a key that the dictionary above contains.
            get { return commands[ViewAllPageCommandName]; }
        }

        private const string ViewOddPageCommandName = "ViewOddPages";

        public static RoutedUICommand ViewOddPages
        {
            get { return commands[ViewOddPageCommandName]; }
        }

        private const string ViewEvenPageCommandName = "ViewEvenPages";
        public static RoutedUICommand ViewEvenPages
        {
            get { return commands[ViewEvenPageCommandName]; }
        }

        private const string RotateImageClockWiseCommandName = "RotateImageClockWise";

        public static RoutedUICommand RotateImageClockwise
        {
            get { return commands[RotateImageClockWiseCommandName]; }
        }

        /// <summary>
        /// The navigation command names carry a Command suffix that the view and rotate names lack.
        /// The string becomes the command's Name, so anything that matches commands by name must
        /// use it exactly.
        /// </summary>
        private const string FirstPageCommandName = "FirstPageCommand";

        public static RoutedUICommand FirstPage
        {
            get { return commands[FirstPageCommandName]; }
        }

        private const string PreviousPageCommandName = "PreviousPageCommand";
        public static RoutedUICommand PreviousPage
        {
            get { return commands[PreviousPageCommandName]; }
        }

        private const string NextPageCommandName = "NextPageCommand";
        public static RoutedUICommand NextPage
        {
            get { return commands[NextPageCommandName]; }
        }

        private const string LastPageCommandName = "LastPageCommand";
        public static RoutedUICommand LastPage
        {
            get { return commands[LastPageCommandName]; }
        }
    }
}
