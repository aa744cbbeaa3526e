/*
 * Keeps the active navigation node: the setter takes its name, path, terminal flag and tree kind,
 * and the getter returns the same four values through out parameters.
 */
using System.Windows.Forms;
using LorreNor.Uc;
using LorreNor.GenericPlatform;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Layout;


namespace LorreNor.CorLib.Uc.Infrastructure.Interface.Services
{
    internal interface IUcNavigationTreeService
    {

        void SetActiveNodeNameAndPath(string nodeName, string pathToNode, bool isTerminalNode, UcTreeKind treeKind);

        void GetActiveNodeNameAndPath(out string nodeName, out string pathToNode, out bool isTerminalNode, out UcTreeKind treeKind);

        /// <summary>
        /// Gives the active node's tree kind without fetching the other values.
        /// </summary>
        UcTreeKind ActiveTreeKind { get;  }

    }


}
