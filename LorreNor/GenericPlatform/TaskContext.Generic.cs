/*
 * Adds a typed parameter and a typed result to the untyped task context; the one-argument subclass
 * uses the same type for both. The object-taking constructors convert the parameter at run time.
 * Copy2Context is overridden so that a request for the parameter's context interface yields a
 * fresh context carrying the parameter and any failure, but no result.
 */
using System;
using System.Runtime.CompilerServices;

namespace LorreNor.GenericPlatform
{
    internal class TaskContext<TResult, TParameter>:TaskContext, ITaskContext<TResult, TParameter>
    {

        #region constructors
        public TaskContext(TParameter inValue)
            : base(inValue)
        {
            this.inValue = inValue;
        }

        public TaskContext(object untypedParameterValue) : base(untypedParameterValue)
        {
            try
            {
                // A parameter of the wrong type does not throw. The cast exception is recorded
                // through SetFailed and inValue stays default.
                inValue = (TParameter)untypedParameterValue;
            }
            catch (Exception ex)
            {
                SetFailed(ex);
            }
        }

        public TaskContext(object untypedParameterValue, Exception exception) : base(untypedParameterValue, exception)
        {
            // Unlike the one-argument object constructor, a mismatched parameter is dropped
            // silently here. For example, a string passed where TParameter is int leaves inValue
            // as 0. The context is already failed by the base constructor.
            if (untypedParameterValue is TParameter)
                inValue = (TParameter)untypedParameterValue;
            else
                inValue = default(TParameter);
        }

        #endregion constructors
        #region ITaskResult<TResult>

        /// <summary> Установить значение результата выполнения задачи.</summary>
        public void SetResult(TResult value)
        {
            resultValue = value;
            // The flag, not the value, marks a result, so SetResult(null) still counts as having a
            // result.
            hasResult = true;
        }

        /// <summary> Значение входного параметра.</summary>
        public TParameter ParameterValue
        {
            get { return inValue; }
        }

        /// <summary> Значение результата выполнения задачи.</summary>
        public TResult ResultValue
        {
            get { return resultValue; }
        }

        /// <summary> Есть ли валидный результат выполнения задачи.</summary>
        public override bool HasResult
        {
            get { return hasResult; }
        }

        public override bool TryGetResult(out object value)
        {
            value = resultValue;
            // The base class treats a null result as no result. This override instead returns
            // hasResult, even when the stored value is null.
            return hasResult;
        }

        public bool TryGetResult(out TResult value)
        {
            value = resultValue;
            return hasResult;
        }
        #endregion ITaskResult<TResult>

        #region internal
        protected override object GetResult() { return resultValue; }
        /// <summary> "Разыменовывает" контекст. все протокольные контексты перехватываются прозрачно и приобретают круг обязанностей ITaskContext</summary>
        public override TaskContext<TParameter1> Copy2Context<TParameter1>()
        {
            // This branch is taken when the caller asks for ITaskContext<TParameter> or one of its
            // bases. Exception is the aggregated one when several failures were recorded.
            if (typeof(TParameter1).IsAssignableFrom(typeof(ITaskContext<TParameter>)))
                return new TaskContext<TParameter1>(Exception == null
                    ? new TaskContext<TParameter>(inValue)
                    : new TaskContext<TParameter>(inValue, Exception));

            return base.Copy2Context<TParameter1>();
        }

        private readonly TParameter inValue;
        private TResult resultValue;
        private bool hasResult;
        #endregion internal
    }

    internal class TaskContext<TItem1> : TaskContext<TItem1, TItem1>, ITaskContext<TItem1>
    {
        #region constructors
        internal TaskContext(TItem1 inValue) : base(inValue) { }
        internal TaskContext(object untypedParameterValue) : base(untypedParameterValue) { }
        internal TaskContext(object untypedParameterValue, Exception exception) : base(untypedParameterValue, exception) { }
        #endregion constructors
    }
}
