/*
 * Carries one prepared configuration as read-only fields: its scope, id, version, status, source
 * type and source, the prepared variables XML file, variable appointments, a timestamp, and the
 * prepare and template directories. The constructor stores each argument as given. The CNumbers
 * array and the Appointments list are therefore shared with the caller, and readonly only fixes
 * the references, not their contents.
 */
using System;
using System.Collections.Generic;
using System.IO;

#nullable enable

namespace LanneTra.Configuration
{
    internal class PreparedConfigurationData
    {
        public readonly ApplicationScope ApplicationScope;
        public readonly string Id;
        public readonly long[] CNumbers;
        public readonly FileInfo PreparedVarsXmlFile;
        public readonly long Version;
        public readonly string Status;
        public readonly ConfigurationSourceType SourceType;
        public readonly IReadOnlyList<ConfigurationVariableAppointment> Appointments;
        public readonly long Timestamp;
        public readonly string PrepareDirectory;
        public readonly string TemplateDirectory;
        public readonly string Source;

        public PreparedConfigurationData(
            ApplicationScope applicationScope,
            string id,
            FileInfo preparedVarsXmlFile,
            long version,
            long[] cNumbers,
            string status,
            ConfigurationSourceType sourceType,
            IReadOnlyList<ConfigurationVariableAppointment> appointments,
            long timestamp,
            string prepareDirectory,
            string templateDirectory,
            string source)
        {
            this.Id = id;
            this.ApplicationScope = applicationScope;
            this.PreparedVarsXmlFile = preparedVarsXmlFile;
            this.Version = version;
            this.CNumbers = cNumbers;
            this.Status = status;
            this.SourceType = sourceType;
            this.Appointments = appointments;
            this.Timestamp = timestamp;
            this.PrepareDirectory = prepareDirectory;
            this.TemplateDirectory = templateDirectory;
            this.Source = source;
        }
    }
}
