/*
 * Extends FeatureContextBase with logging settings and application window title info, each kept as
 * a typed item in InternalContext. Initialize creates the four items with their defaults and adds
 * them, and the properties then read and write those items. The fields are set only in Initialize,
 * so the properties depend on it having run.
 */
using System;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    public sealed class UcFeatureContext : FeatureContextBase
    {
        ITypedDataContextItem<ApplicationWindowTitleInfo> applicationWindowTitleInfo;
        ITypedDataContextItem<string> logNameFragmentItem;
        ITypedDataContextItem<int> maxLogDaysItem;
        ITypedDataContextItem<int> maxLogSizeItem;

        /// <summary>
        /// The constructor only passes the id to the base; no item of this class exists until
        /// Initialize runs.
        /// </summary>
        public UcFeatureContext(Guid id)
            : base(id)
        {

        }

        public int MaxLogDays
        {
            get { return maxLogDaysItem.ContextItemValue; }
            set { maxLogDaysItem.ContextItemValue = value; }
        }

        public int MaxLogSize
        {
            get { return maxLogSizeItem.ContextItemValue; }
            set { maxLogSizeItem.ContextItemValue = value; }
        }

        public string LogNameFragment
        {
            get { return logNameFragmentItem.ContextItemValue; }
            set { logNameFragmentItem.ContextItemValue = value; }
        }

        public ApplicationWindowTitleInfo WindowTitleInfo
        {
            get { return applicationWindowTitleInfo.ContextItemValue; }
            set { applicationWindowTitleInfo.ContextItemValue = value; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Defaults: no value for window title info, "UnifiedClient" for the log name fragment,
            // 6 for max log size and 30 for max log days.
            applicationWindowTitleInfo = new ValidatableDataContextItem<ApplicationWindowTitleInfo>("ApplicationWindowTitleInfo");
            logNameFragmentItem = new ValidatableDataContextItem<string>("LogNameFragment", "UnifiedClient");
            maxLogSizeItem = new ValidatableDataContextItem<int>("MaxLogSize", 6);
            maxLogDaysItem = new ValidatableDataContextItem<int>("MaxLogDays", 30);

            // These items go into InternalContext after base.Initialize has run, so the base items
            // are added first.
            InternalContext.Add(maxLogDaysItem);
            InternalContext.Add(maxLogSizeItem);
            InternalContext.Add(logNameFragmentItem);
            InternalContext.Add(applicationWindowTitleInfo);
        }
    }
}
