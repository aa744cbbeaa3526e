/*
 * ProcessFlowJobProfile keeps a job profile's name, launch-outcome times, last event time and
 * launch flag as typed items in a DataContext of its own. Each public property reads and writes
 * its matching item. The setters are internal, so only this assembly fills a profile in.
 * ProcessFlowJobProfileHelper derives a single latest launch time from four of those times.
 */
namespace LorreNor.ProcessFlow.JobEngine
{
    using System;
    using System.Linq;
    using LorreNor.Shared;

    public static class ProcessFlowJobProfileHelper
    {
        /// <summary>
        /// Takes the maximum of the broken, canceled, completed and skipped launch times;
        /// LastEventTime is not included. Example: completed at 10:00 and broken at 12:00 gives
        /// 12:00. A time that was never set stays default(DateTime), which is DateTime.MinValue, so
        /// a profile with no launches returns DateTime.MinValue.
        /// </summary>
        public static DateTime GetLastLaunchTime(this ProcessFlowJobProfile profile)
        {
            if (profile == null) 
                throw new ArgumentNullException("profile");

            var dates = new[] {profile.LastBrokenLaunchTime, profile.LastCanceledLaunchTime, profile.LastCompletedLaunchTime, profile.LastSkippedLaunchTime };

            var lastLaunchTime = dates.Max(dt => dt);

            return lastLaunchTime;
        }
    }

    public class ProcessFlowJobProfile : DataContextHelper
    {
        /// <summary>
        /// Each profile gets a DataContext named by a fresh Guid string. Each item starts at its
        /// default: a null name, default(DateTime) for the times, and false for the flag. The item
        /// is stored in its property first, and then its TypedReadOnly form is passed to Add; the
        /// setters below write through the stored item.
        /// </summary>
        protected internal ProcessFlowJobProfile() : base(new DataContext(Guid.NewGuid().ToString()))
        {           
            Add((ProfileNameItem = DataContextItemFactory.CreateItem("ProfileName", (string)null)).TypedReadOnly);
            Add((LastSkippedLaunchTimeItem = DataContextItemFactory.CreateItem("LastSkippedLaunchTime", default(DateTime))).TypedReadOnly);
            Add((LastBrokenLaunchTimeItem = DataContextItemFactory.CreateItem("LastBrokenLaunchTime", default(DateTime))).TypedReadOnly);
            Add((LastCompletedLaunchTimeItem = DataContextItemFactory.CreateItem("LastCompletedLaunchTime", default(DateTime))).TypedReadOnly);
            Add((LastCanceledLaunchTimeItem = DataContextItemFactory.CreateItem("LastCanceledLaunchTime", default(DateTime))).TypedReadOnly);
            Add((LastEventTimeItem = DataContextItemFactory.CreateItem("LastEventTime", default(DateTime))).TypedReadOnly);
            Add((IsMadeUpForLaunchItem = DataContextItemFactory.CreateItem("IsMadeUpForLaunch", false)).TypedReadOnly);            
        }      

        /// <summary>
        /// These item properties are assigned only in the constructor, and every public property
        /// below reads or writes through one of them.
        /// </summary>
        internal ITypedDataContextItem<string> ProfileNameItem { get; private set; }
        internal ITypedDataContextItem<DateTime> LastSkippedLaunchTimeItem { get; private set; }
        internal ITypedDataContextItem<DateTime> LastBrokenLaunchTimeItem { get; private set; }
        internal ITypedDataContextItem<DateTime> LastCompletedLaunchTimeItem { get; private set; }
        internal ITypedDataContextItem<DateTime> LastCanceledLaunchTimeItem { get; private set; }
        internal ITypedDataContextItem<DateTime> LastEventTimeItem { get; private set; }
        internal ITypedDataContextItem<bool> IsMadeUpForLaunchItem { get; private set; }

        public string ProfileName { get { return ProfileNameItem.ContextItemValue; } internal set { ProfileNameItem.ContextItemValue = value; } }
        public DateTime LastSkippedLaunchTime { get { return LastSkippedLaunchTimeItem.ContextItemValue; } internal set { LastSkippedLaunchTimeItem.ContextItemValue = value; } }
        public DateTime LastBrokenLaunchTime { get { return LastBrokenLaunchTimeItem.ContextItemValue; } internal set { LastBrokenLaunchTimeItem.ContextItemValue = value; } }
        public DateTime LastCompletedLaunchTime { get { return LastCompletedLaunchTimeItem.ContextItemValue; } internal set { LastCompletedLaunchTimeItem.ContextItemValue = value; } }
        public DateTime LastCanceledLaunchTime { get { return LastCanceledLaunchTimeItem.ContextItemValue; } internal set { LastCanceledLaunchTimeItem.ContextItemValue = value; } }
        public DateTime LastEventTime { get { return LastEventTimeItem.ContextItemValue; } internal set { LastEventTimeItem.ContextItemValue = value; } }
        public bool IsMadeUpForLaunch { get { return IsMadeUpForLaunchItem.ContextItemValue; } internal set { IsMadeUpForLaunchItem.ContextItemValue = value; } }        
    }
}
