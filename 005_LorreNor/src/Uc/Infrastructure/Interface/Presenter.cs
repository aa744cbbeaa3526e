using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface
{
    /// <summary>
    /// Base of the view presenters: the view it drives and the work item it is built in.
    /// </summary>
    public abstract class Presenter<TView>
    {
        /// <summary>
        /// The view; the view sets itself here when the presenter is injected into it.
        /// </summary>
        public TView View { get; set; }

        /// <summary>
        /// The work item the presenter was built in.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }
    }
}
