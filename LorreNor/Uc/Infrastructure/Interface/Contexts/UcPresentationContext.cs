/*
 * Extends PresentationContext with a title and an application menu button image name, kept as
 * typed items that Initialize creates and adds to InternalContext. The constructor passes no
 * parent presentation context and hands the UcFeatureContext to the base.
 */
using System;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    public sealed class UcPresentationContext : PresentationContext
    {

        ITypedDataContextItem<string> applicationMenuButtonImageNameItem;
        ITypedDataContextItem<string> ucTitleItem;

        public UcPresentationContext(Guid id, UcFeatureContext featureContext)
            : base(id, (PresentationContext) null, featureContext)
        {

        }

        /// <summary>
        /// Casts the base FeatureContext; the cast throws if it holds another FeatureContextBase
        /// type and yields null if it is null.
        /// </summary>
        public UcFeatureContext UcFeatureContext
        {
            get { return (UcFeatureContext) FeatureContext; }
        }

        public string UcTitle
        {
            get { return ucTitleItem.ContextItemValue; }
            set { ucTitleItem.ContextItemValue = value; }
        }

        public string ApplicationMenuButtonImageName
        {
            get { return applicationMenuButtonImageNameItem.ContextItemValue; }
            set { applicationMenuButtonImageNameItem.ContextItemValue = value; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The title starts with a fixed default string; the image name item has no default.
            ucTitleItem = new ValidatableDataContextItem<string>("UcTitle", "ЕКП");
            applicationMenuButtonImageNameItem = new ValidatableDataContextItem<string>("ApplicationMenuButtonImageName");

            InternalContext.Add(applicationMenuButtonImageNameItem);
            InternalContext.Add(ucTitleItem);
        }
    }
}
