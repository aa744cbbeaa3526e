/*
 * Creates the standard top-level folders under the root once, in static field initializers that
 * run when the class is initialized, through the folders controller's CreateFolder. The attribute,
 * given no name, makes the catalog index this class under its own type name.
 */
using LorreNor.Catalog;
using LorreNor.Ux.Catalog;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Класс включает стандартные папки для главного меню прикладных задач.
    /// </summary>
    [GenericUserTaskControllerAttribute]
    public class PublishedTaskFolders: GenericUserTaskFoldersController
    {
        /// <summary>
        /// Корневая папка.
        /// </summary>
        public static readonly GenericUserTaskFolder Root = GenericUserTaskFolderInternal.Root;

        /// <summary>
        /// Папка с функциональными режимами.
        /// </summary>
        public static readonly GenericUserTaskFolder FunctionalFolder = GenericUserTaskFoldersController.CreateFolder(Root, "@@GARVANEX.Client.GenericTaskRootGroupUiUnitName@@", "Корневой узел функциональных режимов", 20);

        /// <summary>
        /// Order values 20, -10 and 30 are passed for the three folders.
        /// </summary>
        internal static readonly GenericUserTaskFolder BusinessAdministrationFolder = GenericUserTaskFoldersController.CreateFolder(Root, "Администрирование БП", "Администрирование БП", -10);
        internal static readonly GenericUserTaskFolder UtilityFolder = GenericUserTaskFoldersController.CreateFolder(Root, "Служебные", "Папка Служебные", 30);
        
    }
}
