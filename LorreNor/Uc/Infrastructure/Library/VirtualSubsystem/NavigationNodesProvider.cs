/*
 * Navigation provider that declares no node sources and rejects both navigation calls with
 * NotSupportedException for any input.
 */
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using System;
using System.Collections.Generic;
namespace LorreNor.Uc.Infrastructure.Library.VirtualSubsystem
{
    internal class NavigationNodesProvider : ISubsystemNavigationNodesProvider
    {
        /// <summary>
        /// One shared zero-length array is returned to every caller; because it is empty, it cannot
        /// be altered through any of those references.
        /// </summary>
        private static readonly string[] SupportedNavigationNodeSources = new string[0];
        public string[] GetSupportedNavigationNodeSources()
        {
            return SupportedNavigationNodeSources;
        }
        public bool GetRootNavigationNodes(string source, List<NavigationNodeContext> treeNodes, List<CorLib.Uc.Infrastructure.Interface.Services.TreeNodeDescType> glossaryNodes)
        {
            throw new NotSupportedException();
        }
        public IDataContext NavigateEventHandler(NavigationNodeContext context, IDataContext callContext)
        {
            throw new NotSupportedException();
        }
    }
}
