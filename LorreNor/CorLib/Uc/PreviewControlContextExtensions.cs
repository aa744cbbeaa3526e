/*
 * Typed helpers over the stage parameters of PreviewControlContext. Each Add method wraps a value
 * in the matching parameter class under a fixed PreviewParameter name. Each Get method reads it
 * back for a stage, giving an empty string for missing text values and null for missing objects.
 */
using System;

namespace LorreNor.CorLib.Uc
{
    static class PreviewControlContextExtensions
    {
        public static void SetPreviewData(this PreviewControlContext context, PreviewContent content)
        {
            // Copies the content's name, source and type description into the built-in parameters,
            // which do not depend on the stage.
            context.PreviewContentName = content.ContentName;
            context.PreviewContentSource = content.ContentSource;
            context.PreviewContentType = content.GetContentTypeDescription();
        }

        public static void AddError(this PreviewControlContext context, PreviewStage previewStage, PreviewAssert assert, Exception exception)
        {
            // The order matters: AddAssert replaces the stage's item and clears its parameters, so
            // the exception must be added after it.
            context.AddAssert(previewStage, assert);
            context.AddException(previewStage, exception);
        }

        #region FileName

        public static void AddFileName(this PreviewControlContext context, PreviewStage stage, string fileName)
        {
            context.AddParameter(stage, new PreviewControlContextStringParameter(PreviewParameter.FileName, fileName));
        }

        public static string GetFileName(this PreviewControlContext context, PreviewStage stage)
        {
            // Example: after AddFileName(stage, "a.pdf"), this returns "a.pdf" for that stage and
            // an empty string for a stage with no file name.
            return context.GetParameter(stage, PreviewParameter.FileName)?.GetTypedlValue<string>() ?? string.Empty;
        }

        #endregion

        #region ModelType

        public static void AddModelType(this PreviewControlContext context, PreviewStage stage, Type modelType)
        {
            context.AddParameter(stage, new PreviewControlContextTypeParameter(PreviewParameter.ModelType, modelType));
        }

        public static Type GetModelTpe(this PreviewControlContext context, PreviewStage stage)
        {
            // GetTypedlValue gives null if the stored parameter is not a Type parameter.
            return context.GetParameter(stage, PreviewParameter.ModelType)?.GetTypedlValue<Type>();
        }

        #endregion

        #region Exception

        public static void AddException(this PreviewControlContext context, PreviewStage stage, Exception exception)
        {
            context.AddParameter(stage, new PreviewControlContextExceptionParameter(PreviewParameter.Exception, exception));
        }

        public static Exception GetException(this PreviewControlContext context, PreviewStage stage)
        {
            // Null when the stage has no recorded exception.
            return context.GetParameter(stage, PreviewParameter.Exception)?.GetTypedlValue<Exception>();
        }

        #endregion

        #region ClsId

        public static void AddClsID(this PreviewControlContext context, PreviewStage stage, Guid clsId)
        {
            context.AddParameter(stage, new PreviewControlContextGuidParameter(PreviewParameter.ClsId, clsId));
        }

        /// <summary>
        /// The null-conditional operator lifts the result to Guid?, which is null when the stage
        /// has no ClsId parameter.
        /// </summary>
        public static Guid? GetClsId(this PreviewControlContext context, PreviewStage stage)
        {
            return context.GetParameter(stage, PreviewParameter.ClsId)?.GetTypedlValue<Guid>();
        }

        #endregion

        #region BrokenControlName

        public static void AddBrokenControlName(this PreviewControlContext context, PreviewStage stage, string brokenControlName)
        {
            context.AddParameter(stage, new PreviewControlContextStringParameter(PreviewParameter.BrokenControlName, brokenControlName));
        }

        public static string GetBrokenControlName(this PreviewControlContext context, PreviewStage stage)
        {
            // A missing name gives an empty string instead of null, as GetFileName does.
            return context.GetParameter(stage, PreviewParameter.BrokenControlName)?.GetTypedlValue<string>() ?? string.Empty;
        }

        #endregion
    }
}
