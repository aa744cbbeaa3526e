/*
 * Service registry contracts keyed by service type. The read-only view extends IServiceProvider
 * with Contains, Get, TryGet and Resolve, each in untyped and generic forms. The writable one adds
 * ready instances, immediate creation that returns the new object, and on-demand registration.
 * Creation and on-demand registration can each use a separate registered-as type.
 */
using System;

namespace LorreNor.Shared
{
    public interface IReadOnlyServiceCollection : IServiceProvider
    {
        bool Contains(Type serviceType);
        bool Contains<TService>();
        object Get(Type serviceType);
        TService Get<TService>();
        bool TryGet(Type serviceType, out object serviceInstance);
        bool TryGet<TService>(out TService serviceInstance);
        object Resolve(Type serviceType);
        TService Resolve<TService>();
    }

    public interface IServiceCollection : IReadOnlyServiceCollection
    {
        void Add(Type serviceType, object serviceInstance);
        void Add<TService>(TService serviceInstance);
        object AddNew(Type serviceType, Type registerAs);
        /// <summary>
        /// The constraint makes TService assignable to TRegisterAs, so the created object can be
        /// returned as the registered type.
        /// </summary>
        TRegisterAs AddNew<TService, TRegisterAs>()
            where TService : TRegisterAs;
        object AddNew(Type serviceType);
        TService AddNew<TService>();
        void AddOnDemand(Type serviceType, Type registerAs);
        void AddOnDemand<TService, TRegisterAs>()
            where TService : TRegisterAs;
        void AddOnDemand(Type serviceType);
        void AddOnDemand<TService>();
        [Obsolete("DEPRECATED! ERROR! Данный метод будет удален в ближайших версиях относительно 7.0.11.40. Требуется прекратить его использование максимально оперативно!", false)]
        IServiceCollection CreateChildServiceCollection();
    }
}
