/*
 * Extension methods that run a model with job profiles through an IProcessFlowEngineService, but
 * only when that same instance also implements IProcessFlowEngineJobInstanceInterceptorService.
 * Both overloads go through CheckEngineService, build a new profile list and hand it, with the
 * description, to the interceptor's ExecuteModel.
 */
namespace LorreNor.ProcessFlow.JobEngine
{
    using System;
    using System.Collections.Generic;

    public static class ProcessFlowEngineServiceHelper
    {
        /// <summary>
        /// Throws ArgumentNullException for a null service, and InvalidOperationException when the
        /// service cannot intercept job instances.
        /// </summary>
        private static IProcessFlowEngineJobInstanceInterceptorService CheckEngineService(IProcessFlowEngineService engineService)
        {            
            if(engineService == null)
                throw new ArgumentNullException("engineService");

            var interceptorService = engineService as IProcessFlowEngineJobInstanceInterceptorService;
            if (interceptorService == null)
                throw new InvalidOperationException("Запуск модели или шага модели в контексте профиля автоматического задания возможна только из среды автоматического задания.");

            return interceptorService;
        }

        public static void ExecuteModel(this IProcessFlowEngineService engineService, ModelEnqueueDescription description, ProcessFlowJobProfile profile, params ProcessFlowJobProfile[] profiles)
        {
            var interceptorService = CheckEngineService(engineService);

            // The required profile comes first, then the params array in order, so ExecuteModel(d,
            // p1, p2, p3) passes [p1, p2, p3]; a null array adds nothing.
            var lst = new List<ProcessFlowJobProfile> { profile };
            if (profiles != null)
                lst.AddRange(profiles);

            interceptorService.ExecuteModel(lst, description);
        }

        public static void ExecuteModel(this IProcessFlowEngineService engineService, ModelEnqueueDescription description, IList<ProcessFlowJobProfile> profiles)
        {
            var interceptorService = CheckEngineService(engineService);

            // The List constructor throws ArgumentNullException when profiles is null.
            var lst = new List<ProcessFlowJobProfile>(profiles);

            interceptorService.ExecuteModel(lst, description);
        }
    }
}
