/*
 * Translates whole lists element by element between business and service entity types, delegating
 * each item to one element translator supplied at construction. Through
 * FlexibleEntityMapperTranslator it accepts as source any type assignable to the list interface,
 * such as List<T>, and dispatches on the exact IList target type. Each direction builds a new List
 * in source order, so an empty input gives an empty list.
 */
using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.EntityTranslators
{
    public class EntityListTranslator<TBusinessEntity, TServiceEntity> : FlexibleEntityMapperTranslator<IList<TBusinessEntity>, IList<TServiceEntity>>
    {
        private readonly IEntityTranslator _entityTranslator;
        
        public EntityListTranslator(IEntityTranslator entityTranslator)
        {
            if (entityTranslator == null)
            {
                throw new ArgumentNullException("entityTranslator");
            }
            // Both directions are checked up front, so a translator that handles only one
            // direction fails here rather than on first use.
            if (!entityTranslator.CanTranslate<TBusinessEntity, TServiceEntity>())
            {
                throw new ArgumentException(string.Format("This entity translator cannot translate from type {0} to type {1}", typeof (TBusinessEntity).FullName, typeof (TServiceEntity).FullName), "entityTranslator");
            }
            if (!entityTranslator.CanTranslate<TServiceEntity, TBusinessEntity>()) 
            {
                throw new ArgumentException(string.Format("This entity translator cannot translate from type {0} to type {1}", typeof(TServiceEntity).FullName, typeof(TBusinessEntity).FullName), "entityTranslator");
            }
            _entityTranslator = entityTranslator;
        }

        protected override IList<TServiceEntity> BusinessToService(IEntityTranslatorService service, IList<TBusinessEntity> values)
        {
            IList<TServiceEntity> serviceEntities = new List<TServiceEntity>();
            // A null values list throws NullReferenceException from the foreach, while a null item
            // is handed to the element translator as it is.
            foreach (TBusinessEntity item in values)
            {
                TServiceEntity v = _entityTranslator.Translate<TServiceEntity>(service, item);
                serviceEntities.Add(v);
            }
            return serviceEntities;
        }

        protected override IList<TBusinessEntity> ServiceToBusiness(IEntityTranslatorService service, IList<TServiceEntity> values)
        {
            IList<TBusinessEntity> businessEntities = new List<TBusinessEntity>();
            foreach (TServiceEntity item in values)
            {
                TBusinessEntity v = _entityTranslator.Translate<TBusinessEntity>(service, item);
                businessEntities.Add(v);
            }
            return businessEntities;

        }
    }
}
