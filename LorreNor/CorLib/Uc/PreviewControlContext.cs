/*
 * Per-control diagnostic record for previews. Three built-in values (content name, type and
 * source) do not depend on the stage and live in one dictionary. Each PreviewStage gets an
 * AssertItem that holds an assert and its own named parameters, and lookups try the built-ins
 * first, then the stage. Derived classes supply GetPreviewRank to say how well they handle a
 * PreviewContent.
 */
using System.Collections.Generic;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;

namespace LorreNor.CorLib.Uc
{
    abstract class PreviewControlContext : GenericControlContext
    {
        const string ParameterPreviewContentName = "PreviewContentName";
        const string ParameterPreviewContentType = "PreviewContentType";
        const string ParameterPreviewContentSource = "PreviewContentSource";

        /// <summary>
        /// Rank a context returns for content it fully supports; int.MinValue marks content it
        /// cannot show.
        /// </summary>
        protected const int SuccessRank = 100;

        /// <summary>
        /// Holds at most one AssertItem per stage. Replacing that item also discards the stage's
        /// parameters.
        /// </summary>
        private readonly Dictionary<PreviewStage, AssertItem> assertItems;
        private readonly Dictionary<string, PreviewParameter> builtInParameters;

        protected PreviewControlContext(string controlName)
            : base(controlName)
        {
            assertItems = new Dictionary<PreviewStage, AssertItem>();
            builtInParameters = new Dictionary<string, PreviewParameter>();
            PrintState = ContentPrintState.None;
        }

        public IProfilingEntry ControlProfilingEntity { get; set; }

        public ContentPrintState PrintState { get; internal set; }

        public string ContentPrintError { get; internal set; }

        public string PreviewContentName
        {
            get { return GetBuiltinParameterValue(ParameterPreviewContentName); }
            set { SetBuiltInParameter(ParameterPreviewContentName, value); }
        }

        public string PreviewContentType
        {
            get { return GetBuiltinParameterValue(ParameterPreviewContentType); }
            set { SetBuiltInParameter(ParameterPreviewContentType, value); }
        }

        public string PreviewContentSource
        {
            get { return GetBuiltinParameterValue(ParameterPreviewContentSource); }
            set { SetBuiltInParameter(ParameterPreviewContentSource, value); }
        }

        public void AddAssert(PreviewStage stage, PreviewAssert assert)
        { 
            // Overwrites any existing item for the stage, so parameters added to it earlier are
            // lost. Add the assert before its parameters.
            assertItems[stage] = new AssertItem(stage, assert);
        }

        public void AddParameter(PreviewStage stage, PreviewParameter controlContextParameter)
        {
            // A stage that has no assert yet gets a placeholder Undefimed assert, so AddParameter
            // never fails on a new stage.
            if (!assertItems.ContainsKey(stage))
                AddAssert(stage, PreviewAssert.Undefimed);

            assertItems[stage].AddParameter(controlContextParameter);
        }

        public PreviewParameter GetParameter(PreviewStage stage, string parameterName)
        {
            // For example, a stage parameter named "PreviewContentName" is never returned here,
            // because the built-in with that name is found first for any stage.
            if (builtInParameters.ContainsKey(parameterName))
                return builtInParameters[parameterName];

            // An unknown stage and an unknown name both give null.
            if (!assertItems.ContainsKey(stage))
                return default(PreviewParameter);

            return assertItems[stage].GetParameter(parameterName);
        }

        public string GetParameterStringValue(PreviewStage stage, string parameterName)
        {
            // Null when the parameter is missing; otherwise the parameter's own text form.
            return GetParameter(stage, parameterName)?.GetStringValue();
        }

        public abstract int GetPreviewRank(PreviewContent previewContent);

        string GetBuiltinParameterValue(string parameterName)
        {
            // Null until the matching property setter has run.
            return builtInParameters.ContainsKey(parameterName) ? builtInParameters[parameterName].GetStringValue() : default(string);
        }

        void SetBuiltInParameter(string parameterName, string value)
        {
            // Each set replaces the stored parameter, and a null value is stored as well.
            builtInParameters[parameterName] = new PreviewControlContextStringParameter(parameterName, value);
        }

        private class AssertItem
        {
            private readonly Dictionary<string, PreviewParameter> parameters;
            private PreviewStage stage;
            private PreviewAssert assert;

            public AssertItem(PreviewStage stage, PreviewAssert assert)
            {
                this.stage = stage;
                this.assert = assert;
                parameters = new Dictionary<string, PreviewParameter>();
            }

            public void AddParameter(PreviewParameter parameter)
            {
                // Keyed by Name, so a second parameter with the same name replaces the first.
                parameters[parameter.Name] = parameter;
            }

            public PreviewParameter GetParameter(string parameterName)
            {
                if (!parameters.ContainsKey(parameterName))
                    return default(PreviewParameter);

                return parameters[parameterName];
            }
        }
    }
}
