using System;
using System.Collections.Generic;

namespace LorreNor.Regulations
{
    /// <summary>
    /// Provides a service for Regulations.
    /// </summary>
    public interface IRegulationService
    {
        #region Public members

        /// <summary>
        /// Converts the public ID of Regulation to a Regulation Token.
        /// </summary>
        /// <param name="regulationPublicId">The public ID of Regulation for conversion.</param>
        /// <returns>Regulation Token with the given Regulation public ID stored.</returns>
        RegulationToken ToRegulationToken(Guid regulationPublicId);

        /// <summary>
        /// Creates a new Regulation instance.
        /// </summary>
        /// <param name="address">The URI that references the Regulation content item in the Publishing site.</param>
        /// <param name="changedProperties">The properties that should be applied while constructing the Regulation</param>
        /// <returns>The Regulation instance.</returns>
        IRegulation CreateRegulationInstance(Uri address, params KeyValuePair<string, object>[] changedProperties);

        /// <summary>
        /// Gets the Regulation instance.
        /// </summary>
        /// <param name="regulationToken">The Regulation token that refers to the Regulation instance.</param>
        /// <returns>The Regulation instance.</returns>
        IRegulation GetRegulationInstance(RegulationToken regulationToken);

        /// <summary>
        /// Gets the Regulation task instance by task name.
        /// </summary>
        /// <param name="regulationToken">The Regulation token that refers to the Regulation instance.</param>
        /// <param name="taskName">The task name that refers to the Regulation.</param>
        /// <returns>The Regulation task instance.</returns>
        IRegulationTask GetRegulationTask(RegulationToken regulationToken, String taskName);

        /// <summary>
        /// Sets the Regulation property value.
        /// </summary>
        /// <param name="regulationToken">The Regulation token that refers to the Regulation instance.</param>
        /// <param name="propertyName">The name of the Regulation property to change.</param>
        /// <param name="value">The new value of the Regulation's property.</param>
        void SetRegulationPropertyValue(RegulationToken regulationToken, String propertyName, Object value);

        /// <summary>
        /// Sets the Regulation task property value.
        /// </summary>
        /// <param name="regulationToken">The Regulation token that refers to the Regulation instance.</param>
        /// <param name="taskName">The task name that refers to the Regulation.</param>
        /// <param name="propertyName">The name of the Regulation task's property to change.</param>
        /// <param name="value">The new value of the Regulation task's property.</param>
        void SetTaskPropertyValue(RegulationToken regulationToken, String taskName, String propertyName, Object value);

        /// <summary>
        /// Sends the Regulation task message.
        /// </summary>
        /// <param name="regulationToken">The Regulation token that refers to the Regulation instance.</param>
        /// <param name="taskName">The task name that refers to the Regulation.</param>
        /// <param name="messageType">The type of message that describes which event has occurred.</param>
        /// <param name="message">The message to be sent.</param>
        void SendTaskMessage(RegulationToken regulationToken, String taskName, String messageType, Object message);

        /// <summary>
        /// Sets the Regulation task's start time as current time.
        /// </summary>
        /// <param name="regulationToken">The Regulation token that refers to the Regulation instance.</param>
        /// <param name="taskName">The task name that refers to the Regulation.</param>
        void SetTaskStartTime(RegulationToken regulationToken, String taskName);

        /// <summary>
        /// Sets the Regulation task's start time as a specified time.
        /// </summary>
        /// <param name="regulationToken">The Regulation token that refers to the Regulation instance.</param>
        /// <param name="taskName">The task name that refers to the Regulation.</param>
        /// <param name="startTime">The specified start time.</param>
        void SetTaskStartTime(RegulationToken regulationToken, String taskName, DateTime startTime);

        /// <summary>
        /// Sets the Regulation task's finish time as current time.
        /// </summary>
        /// <param name="regulationToken">The Regulation token that refers to the Regulation instance.</param>
        /// <param name="taskName">The task name that refers to the Regulation.</param>
        void SetTaskFinishTime(RegulationToken regulationToken, String taskName);

        /// <summary>
        /// Sets the Regulation task's finish time as a specified time.
        /// </summary>
        /// <param name="regulationToken">The Regulation token that refers to the Regulation instance.</param>
        /// <param name="taskName">The task name that refers to the Regulation.</param>
        /// <param name="finishTime">The specified finish time.</param>
        void SetTaskFinishTime(RegulationToken regulationToken, String taskName, DateTime finishTime);

        #endregion
    }
}
