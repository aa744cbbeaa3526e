/*
 * Registers, in the System group, a type catalog with one factory that binds IContextService to
 * UcContextService.
 */
using LorreNor.Uc.Infrastructure.Library;
using LorreNor.Shared;
using LorreNor.Factory;

namespace LorreNor.CorLib.Uc
{
    class CorLibUcPublishTypeFactories : TypeCatalogBase
    {
        public CorLibUcPublishTypeFactories()
            : base("", GroupAspect.System, new TypeFactory[]
				{
					new TypeFactory
					<IContextService
						, UcContextService>(),
				})
        {
        }
    }
}
