/*
 * Holds the identity and services of a unified client instance, unchanged after construction:
 * public id, name, work item, command caller constructor, primary virtual subsystem and feature
 * context.
 */
using System;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    sealed class UnifiedClientInfo
    {
        #region constructors

        public UnifiedClientInfo(
            Guid publicId,
            string name,
            WorkItem workItem,
            ICommandCallerConstructor commandCallerConstructor,
            PrivateSubsystemInstanceInfoView primaryVirtualSubsystem,
            UcFeatureContext featureContext
            )
        {
            // Checks run in this order: an empty Guid, a null or empty name, then null work item,
            // command caller constructor, feature context and primary virtual subsystem. Each
            // throws ArgumentNullException named for its argument, so only the first failure is
            // reported.
            if (publicId == Guid.Empty)
                throw new ArgumentNullException("publicId");

            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            PublicId = publicId;
            Name = name;
            WorkItem = workItem ?? throw new ArgumentNullException("workItem");

            CommandCallerConstructor = commandCallerConstructor ??
                                       throw new ArgumentNullException("commandCallerConstructor");

            FeatureContext = featureContext ?? throw new ArgumentNullException("featureContext");

            PrimaryVirtualSubsystem = primaryVirtualSubsystem ??
                                      throw new ArgumentNullException("primaryVirtualSubsystem");
        }
        #endregion

        #region properties

        /// <summary>
        /// These get-only properties are set only in the constructor, so none is null and the id is
        /// never Guid.Empty.
        /// </summary>
        public Guid PublicId { get; }

        public string Name { get; }

        public WorkItem WorkItem { get; }

        public ICommandCallerConstructor CommandCallerConstructor { get; }

        public UcFeatureContext FeatureContext { get; }

        public PrivateSubsystemInstanceInfoView PrimaryVirtualSubsystem { get; }

        #endregion
    }
}
