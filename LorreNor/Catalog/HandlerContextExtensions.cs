/*
 * Checks for handler indexation. Each one reads a single property of the HandlerMethodInfo, or of
 * ContainerType, held by the context and returns true when the requirement holds. When it does
 * not, the check reports the problem through HandlerError (ContainerError for the container check)
 * and then returns false. How messages are recorded is left to the context implementation. Because
 * every check reports on its own, joining checks with && stops at the first failure and reports
 * only that one, while & runs and reports all of them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace LorreNor.Catalog
{
	///<summary>
	///Класс, содержащий методы-расширения для проверки типа обработчика
	///</summary>
	public static class HandlerContextExtensions
	{
		#region Method's requirement extensions
		public static bool RequireNonStaticHandler(this HandlerIndexationContext context)
		{
			// Each Require/RequireNon pair tests the same flag with opposite expected values, so
			// for any method exactly one check of a pair passes.
			if (context.HandlerMethodInfo.IsStatic == false)
				return true;
			context.HandlerError("Метод является статическим. Требуется экземплярный метод.");
			return false;
		}
		public static bool RequireStaticHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsStatic == true)
				return true;
			context.HandlerError("Метод является экземплярным. Требуется статический метод.");
			return false;
		}
		/// <summary>
		/// IsAbstract is true only for methods without a body, such as abstract or interface
		/// methods.
		/// </summary>
		public static bool RequireAbstractHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsAbstract == true)
				return true;
			context.HandlerError("Метод не является является абстрактным. Требуется абстрактный метод.");
			return false;
		}
		public static bool RequireNonAbstractHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsAbstract == false)
				return true;
			context.HandlerError("Метод является является абстрактным. Требуется неабстрактный метод.");
			return false;
		}
		/// <summary>
		/// IsGenericMethodDefinition is true for an open definition such as M&lt;T&gt;, and false
		/// both for non-generic methods and for a constructed M&lt;int&gt;.
		/// </summary>
		public static bool RequireNonGenericDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsGenericMethodDefinition == false)
				return true;
			context.HandlerError("Метод является является Generic-объявлением. Требуется метод, не являющийся Generic-объявлением.");
			return false;
		}
		public static bool RequireGenericDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsGenericMethodDefinition)
				return true;
			context.HandlerError("Метод является не является Generic-объявлением. Требуется метод, являющийся Generic-объявлением.");
			return false;
		}
		public static bool RequireConstructorDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsConstructor)
				return true;
			context.HandlerError("Метод является не является конструктором. Требуется метод, являющийся конструктором.");
			return false;
		}
		public static bool RequireNonConstructorDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsConstructor == false)
				return true;
			context.HandlerError("Метод является является конструктором. Требуется метод, не являющийся конструктором.");
			return false;
		}
		/// <summary>
		/// IsPrivate and IsPublic each test one exact access level. A protected or internal method
		/// is neither, so it fails both RequirePrivate and RequirePublic and passes both Non
		/// checks.
		/// </summary>
		public static bool RequirePrivateDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsPrivate)
				return true;
			context.HandlerError("Метод является не является приватным. Требуется метод, являющийся приватным.");
			return false;
		}
		public static bool RequireNonPrivateDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsPrivate == false)
				return true;
			context.HandlerError("Метод является является приватным. Требуется метод, не являющийся приватным.");
			return false;
		}
		public static bool RequirePublicDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsPublic)
				return true;
			context.HandlerError("Метод является не является публичным. Требуется метод, являющийся публичным.");
			return false;
		}
		public static bool RequireNonPublicDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsPublic == false)
				return true;
			context.HandlerError("Метод является является публичным. Требуется метод, не являющийся публичным.");
			return false;
		}
		/// <summary>
		/// IsVirtual is also true for abstract methods and for methods that implement an interface
		/// member.
		/// </summary>
		public static bool RequireVirtualDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsVirtual)
				return true;
			context.HandlerError("Метод является не является виртуальным. Требуется метод, являющийся виртуальным.");
			return false;
		}
		public static bool RequireNonVirtualDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsVirtual == false)
				return true;
			context.HandlerError("Метод является является виртуальным. Требуется метод, не являющийся виртуальным.");
			return false;
		}
		public static bool RequireSecurityCriticalDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsSecurityCritical)
				return true;
			context.HandlerError("Метод является не является критически важным для безопасности. Требуется метод, являющийся критически важным для безопасности.");
			return false;
		}
		public static bool RequireNonSecurityCriticalDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsSecurityCritical == false)
				return true;
			context.HandlerError("Метод является является критически важным для безопасности. Требуется метод, не являющийся критически важным для безопасности.");
			return false;
		}
		public static bool RequireSecuritySafeCriticalDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsSecuritySafeCritical)
				return true;
			context.HandlerError("Метод является не является критически важным для безопасности. Требуется метод, являющийся защищенным критически важным для безопасности.");
			return false;
		}
		public static bool RequireNonSecuritySafeCriticalDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsSecuritySafeCritical == false)
				return true;
			context.HandlerError("Метод является является защищенным критически важным для безопасности. Требуется метод, не являющийся защищенным критически важным для безопасности.");
			return false;
		}
		public static bool RequireSecurityTransparentDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsSecurityTransparent)
				return true;
			context.HandlerError("Метод является не является прозрачным на текущем уровне доверия. Требуется метод, являющийся прозрачным на текущем уровне доверия.");
			return false;
		}
		public static bool RequireNonSecurityTransparentDefinitionHandler(this HandlerIndexationContext context)
		{
			if (context.HandlerMethodInfo.IsSecurityTransparent == false)
				return true;
			context.HandlerError("Метод является является прозрачным на текущем уровне доверия. Требуется метод, не являющийся прозрачным на текущем уровне доверия.");
			return false;
		}
		public static bool RequireSpecificParameterDefinitionHandler<T>(this HandlerIndexationContext context, int index)
		{
			
			// The index is range-checked before use, so a bad index is reported rather than
			// thrown. For example, with a method (int a, string b), index 2 or -1 reports that the
			// parameter does not exist.
			var parameters = context.HandlerMethodInfo.GetParameters();
			if (index < 0 || index >= parameters.Length)
			{
				context.HandlerError("Заданный параметр не существует. Сигнатура метода не имеет в своей сигнатуре параметра на заданной позиции.");
				return false;
			}
			var parameter = context.HandlerMethodInfo.GetParameters()[index];
			// Requires an exact type match: T = object fails for a string parameter. A ref or out
			// parameter has a by-ref ParameterType (Int32& for ref int), so typeof(int) does not
			// match it.
			if (parameter.ParameterType == typeof(T))
				return true;
			context.HandlerError("Тип параметра не совпадает. Сигнатура метода не имеет параметра на заданной позиции данного типа.");
			return false;
		}
		public static bool RequireSpecificAssigneParameterDefinitionHandler<T>(this HandlerIndexationContext context, int index)
		{
			var parameters = context.HandlerMethodInfo.GetParameters();
			if (index < 0 || index >= parameters.Length)
			{
				context.HandlerError("Заданный параметр не существует. Сигнатура метода не имеет в своей сигнатуре параметра на заданной позиции.");
				return false;
			}
			var parameter = context.HandlerMethodInfo.GetParameters()[index];
			// Assignability runs from the parameter type to T: with T = Stream a FileStream
			// parameter passes, while with T = FileStream a Stream parameter fails.
			if (typeof(T).IsAssignableFrom(parameter.ParameterType))
				return true;
			context.HandlerError("Тип параметра не совпадает. Сигнатура метода не имеет параметра на заданной позиции данного типа.");
			return false;
		}
		public static bool RequireRefOutParameteresDefinitionHandler(this HandlerIndexationContext context)
		{
			var parameters = context.HandlerMethodInfo.GetParameters();
			foreach (var parameter in parameters)
			{
				// IsByRef is true for both ref and out parameters. A method with no parameters
				// fails this check and passes RequireNonRefOutParameteresDefinitionHandler.
				if (parameter.ParameterType.IsByRef == true)
				{
					return true;
				}
			}
			context.HandlerError("Метод не содержит Ref, Out параметр.");
			return false;
		}
		public static bool RequireNonRefOutParameteresDefinitionHandler(this HandlerIndexationContext context)
		{
			var parameters = context.HandlerMethodInfo.GetParameters();
			foreach (var parameter in parameters)
			{
				// Stops at the first by-ref parameter, so one error is reported however many there
				// are.
				if (parameter.ParameterType.IsByRef == true)
				{
					context.HandlerError("Метод содержит Ref, Out параметр.");
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Takes the container context, so it also accepts a HandlerIndexationContext, which
		/// derives from it. The failure is reported through ContainerError, not HandlerError.
		/// </summary>
		public static bool RequireNonAbstractContainer(this HandlerContainerIndexationContext context)
		{
			if (context.ContainerType.IsAbstract == false)
				return true;
			context.ContainerError("тип является является абстрактным. Требуется неабстрактный тип.");
			return false;
		}
		#endregion
	}
}
