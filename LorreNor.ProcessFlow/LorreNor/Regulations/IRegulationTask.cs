using System;
using System.Collections.Generic;

namespace LorreNor.Regulations
{
    /// <summary>
    /// Represents the specific task of Regulation.
    /// </summary>
    public interface IRegulationTask
    {
        #region Public members

        /// <summary>
        /// Gets the Regulation token that refers to the Regulation instance.
        /// </summary>
        RegulationToken RegulationToken { get; }

        /// <summary>
        /// Gets the task name that refers to the Regulation.
        /// </summary>
        String TaskName { get; }

        /// <summary>
        /// Gets the progress of this task.
        /// </summary>
        UInt32 Progress { get; }

        /// <summary>
        /// Gets the Regulation task's start time.
        /// </summary>
        DateTime? StartTime { get; }

        /// <summary>
        /// Gets the Regulation task's finish time.
        /// </summary>
        DateTime? FinishTime { get; }

        /// <summary>
        /// Gets a value indicating whether to reject the task.
        /// </summary>
        Boolean Rejected { get; }

        /// <summary>
        /// Returns the owner of this task.
        /// </summary>
        /// <returns>The owner of this task.</returns>
        IRegulation GetOwner();

        /// <summary>
        /// Gets the snapshot of Regulation task's properties.
        /// </summary>
        /// <param name="propertyNames">Property names to snapshot.</param>
        /// <returns>The Regulation task properties snapshot.</returns>
        RegulationProperties GetPropertiesSnapshot(params String[] propertyNames);

        /// <summary>
        /// Sets the Regulation task's properties.
        /// </summary>
        /// <param name="changedProperties">A set of changed properties.</param>
        void SetProperties(params KeyValuePair<String, Object>[] changedProperties);

        /// <summary>
        /// Sends the Regulation task's message.
        /// </summary>
        /// <param name="messageType">The type of message that describes which event has occurred.</param>
        /// <param name="message">The message to be sent.</param>
        void SendTaskMessage(String messageType, Object message);

        /// <summary>
        /// Sets the Regulation task's start time as current time.
        /// </summary>
        void SetTaskStartTime();

        /// <summary>
        /// Sets the Regulation task's start time as a specified time.
        /// </summary>
        /// <param name="startTime">The specified start time.</param>
        void SetTaskStartTime(DateTime startTime);

        /// <summary>
        /// Sets the Regulation task's finish time as current time.
        /// </summary>
        void SetTaskFinishTime();

        /// <summary>
        /// Sets the Regulation task's finish time as a specified time.
        /// </summary>
        /// <param name="finishTime">The specified finish time.</param>
        void SetTaskFinishTime(DateTime finishTime);

        /// <summary>
        /// Sets task's progress.
        /// </summary>
        /// <param name="progress">The progress of task to set.</param>
        void SetProgress(UInt32 progress);

        /// <summary>
        /// Reject the task
        /// </summary>
        void Reject();

        #endregion
    }
}
