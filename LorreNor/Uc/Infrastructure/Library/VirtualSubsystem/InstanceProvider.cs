/*
 * Acts as the subsystem instance provider for the private virtual subsystem. Connecting succeeds
 * on every call with an empty DataContext and sets the connected flag, which Disconnect clears;
 * user info is always empty. The navigation provider exists only after Initialize, so until then
 * TaskTreeProvider returns null and TryGetSubsystemProvider returns false.
 */
using System;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using Microsoft.Practices.CompositeUI;
namespace LorreNor.Uc.Infrastructure.Library.VirtualSubsystem
{
    internal class InstanceProvider : ISubsystemInstanceProvider
    {
        private readonly SubsystemInstanceInfoContext instanceInfo;
        private bool isConnected;
        private NavigationNodesProvider navigationNodesProvider;
        public InstanceProvider(SubsystemInstanceInfoContext instanceInfo)
        {
            this.instanceInfo = instanceInfo;
        }
        public SubsystemInstanceInfoContext InstanceInfo
        {
            get { return this.instanceInfo; }
        }
        public Type RootWorkItemType
        {
            // The subsystem runs on a plain WorkItem.
            get { return typeof(WorkItem); }
        }
        public void Initialize(WorkItem pSubsystemWorkItem)
        {
            this.navigationNodesProvider = new NavigationNodesProvider();
        }
        public bool TryConnect(IDataContext loginContext, out IDataContext connectionContext)
        {
            // The login context is ignored.
            connectionContext = new DataContext();
            this.isConnected = true;
            return this.isConnected;
        }
        public void Disconnect(IDataContext connectionContext)
        {
            this.isConnected = false;
        }
        public bool IsConnected
        {
            get { return this.isConnected; }
        }
        public SubsystemUserInfoContext GetUserInfo(IDataContext connectionContext)
        {
            return new SubsystemUserInfoContext();
        }
        public ISubsystemNavigationNodesProvider TaskTreeProvider
        {
            get { return this.navigationNodesProvider; }
        }
        public bool TryGetSubsystemProvider<TProvider>(out TProvider provider) where TProvider : class
        {
            provider = null;
            // The type must match exactly: asking for the concrete NavigationNodesProvider, or for
            // any other interface, returns false.
            if (typeof(TProvider) == typeof(ISubsystemNavigationNodesProvider))
            {
                provider = this.navigationNodesProvider as TProvider;
            }
            return provider != null;
        }
    }
}
