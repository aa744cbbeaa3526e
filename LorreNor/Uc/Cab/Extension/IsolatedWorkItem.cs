/*
 * Work item whose root service setup, when HideParent is set, adds a module info store, replaces
 * module enumeration and loading with dependency-aware versions, and adds a command service and an
 * entity translator created on first request.
 */
using LorreNor.CompositeEnvironment;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Library.Services;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Cab.Extension
{
    public class IsolatedWorkItem : WorkItem
    {
        public IsolatedWorkItem()
            : base(true, null)
        {
        }

        protected sealed override void InitializeRootWorkItemInternalServices()
        {
            // Base services are registered first, so the replacements below have existing
            // registrations to remove.
            base.InitializeRootWorkItemInternalServices();

            if (this.HideParent)
            {
                this.Services.AddNew<ProfileCatalogModuleInfoStore, IModuleInfoStore>();
                // The existing enumerator and loader registrations are removed first so the
                // replacements can be added under the same interfaces.
                this.Services.Remove<IModuleEnumerator>();
                this.Services.Remove<IModuleLoaderService>();
                this.Services.AddNew<XmlStreamDependentModuleEnumerator, IModuleEnumerator>();
                this.Services.AddNew<DependentModuleLoaderService, IModuleLoaderService>();

                this.Services.AddNew<UcCommandService, IUcCommandService>();

                this.Services.AddOnDemand<EntityTranslatorService, IEntityTranslatorService>();
            }
        }
    }
}
