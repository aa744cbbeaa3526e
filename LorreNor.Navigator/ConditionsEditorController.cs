/*
 * Routes condition-editing, query-building, plan and view calls for a Windows Forms control to a
 * provider chosen by the control's exact runtime type. The controller implements the same provider
 * interface as the providers it holds, so callers can use it wherever a single provider is
 * expected. Each call looks up the provider with IsSupported and then forwards its arguments
 * unchanged. Calls for unsupported controls are handled in three ways: the condition and
 * query-context calls throw NotSupportedException, the reset, view and plan-toggle calls do
 * nothing, and the getters return null or, for GetPlans, an empty array.
 */
namespace LorreNor.Navigator {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	using Infragistics.Win.UltraWinGrid;
	
	using LorreNor.Shared;
	using LorreNor.Templates;
	using LorreNor.Templates.Navigator;
	using LorreNor.Templates.Query;
	using LorreNor.Validation;
	
	public sealed class ConditionsEditorController : Component, IConditionsEditorProvider {
		/// <summary>
		/// Providers keyed by exact control type. Lookups use control.GetType(), so a subclass of a
		/// registered control type is not served unless it is registered itself.
		/// </summary>
		private readonly Dictionary<Type, IConditionsEditorProvider> providers;

		public ConditionsEditorController() {
			this.providers = new Dictionary<Type, IConditionsEditorProvider>();

			// The UltraGrid provider is registered here. A later AddProvider call for
			// typeof(UltraGrid) therefore fails with InvalidOperationException.
			this.AddProvider(typeof(UltraGrid), new UltraGridConditionsEditorProvider());
		}

		/// <summary>
		/// The type must derive from Control; typeof(Control) itself fails IsSubclassOf and is
		/// rejected. Registration fails only when a non-null provider is already stored for the
		/// type. A null provider may be stored, but IsSupported treats it as absent, so it can
		/// later be replaced.
		/// </summary>
		public void AddProvider(Type controlType, IConditionsEditorProvider provider) {
			if (!controlType.IsSubclassOf(typeof(Control))) throw new NotSupportedException(String.Format("Type '{0}' must be a Control", controlType));
			if (this.IsSupported(controlType)) throw new InvalidOperationException(String.Format("Provider for '{0}' already exists", controlType));

			this.providers[controlType] = provider;
		}

		/// <summary>
		/// Returns false with a null provider both when the type has no entry and when its entry is
		/// null, because the lookup goes through IsSupported.
		/// </summary>
		public Boolean TryGetProvider(Type controlType, out IConditionsEditorProvider provider) {
			if (controlType == null) throw new ArgumentNullException("controlType");

			provider = this.IsSupported(controlType) ? this.providers[controlType] : null;

			return provider != null;
		}

		public IConditionsEditorProvider GetProvider(Type controlType) {
			if (controlType == null) throw new ArgumentNullException("controlType");
			if (!this.IsSupported(controlType)) throw new NotSupportedException(String.Format("Provider for '{0}' not supported", controlType));

			return this.providers[controlType];
		}

		/// <summary>
		/// Every lookup in this class goes through this check, so a type registered with a null
		/// provider behaves like an unregistered one.
		/// </summary>
		public Boolean IsSupported(Type controlType) {
			if (controlType == null) throw new ArgumentNullException("controlType");

			return this.providers.ContainsKey(controlType) && (this.providers[controlType] != null);
		}

		/// <summary>
		/// The support check runs before the queryTemplate null check, so an unsupported control
		/// with a null template raises NotSupportedException. The boolean result and any messages
		/// in validationResult come from the provider.
		/// </summary>
		public Boolean TrySetConditions(IServiceProvider serviceProvider, String defaultSites, Control control, ITemplateContainerType queryTemplate, ITemplateContainerType[] conditionsTemplates, ITemplateContainerType presentationTemplate, IValidationResult validationResult) {
			if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
			if (control == null) throw new ArgumentNullException("control");
			if (!this.IsSupported(control.GetType())) throw new NotSupportedException(String.Format("Control '{0}' not supported in this version", control.GetType()));
			if (queryTemplate == null) throw new ArgumentNullException("queryTemplate");

			return this.providers[control.GetType()].TrySetConditions(serviceProvider, defaultSites, control, queryTemplate, conditionsTemplates, presentationTemplate, validationResult);
		}

		/// <summary>
		/// This overload also passes the list instances and default values through to the provider.
		/// It validates its arguments in the same order as the overload above.
		/// </summary>
		public Boolean TrySetConditions(IServiceProvider serviceProvider, String defaultSites, Control control, ITemplateContainerType queryTemplate, ITemplateContainerType[] conditionsTemplates, ITemplateContainerType presentationTemplate, NavigatorListInstance[] listInstances, IDataContext defaultValues, IValidationResult validationResult) {
			if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
			if (control == null) throw new ArgumentNullException("control");
			if (!this.IsSupported(control.GetType())) throw new NotSupportedException(String.Format("Control '{0}' not supported in this version", control.GetType()));
			if (queryTemplate == null) throw new ArgumentNullException("queryTemplate");

			return this.providers[control.GetType()].TrySetConditions(serviceProvider, defaultSites, control, queryTemplate, conditionsTemplates, presentationTemplate, listInstances, defaultValues, validationResult);
		}

		public void ResetConditions(Control control) {
			if (control == null) throw new ArgumentNullException("control");

			if (this.IsSupported(control.GetType())) this.providers[control.GetType()].ResetConditions(control);
		}

		/// <summary>
		/// Only the control is checked for null here; serviceProvider and validationResult go to
		/// the provider as given.
		/// </summary>
		public Boolean TryGetQueryExecutionContext(IServiceProvider serviceProvider, Control control, IValidationResult validationResult, out QueryExecutionContext queryExecutionContext) {
			if (control == null) throw new ArgumentNullException("control");
			if (!this.IsSupported(control.GetType())) throw new NotSupportedException(String.Format("Control '{0}' not supported in this version", control.GetType()));

			return this.providers[control.GetType()].TryGetQueryExecutionContext(serviceProvider, control, validationResult, out queryExecutionContext);
		}

		public Boolean TryGetQueryExecutionContext(IServiceProvider serviceProvider, Control control, IDataContext parameters, IValidationResult validationResult, out QueryExecutionContext queryExecutionContext) {
			if (control == null) throw new ArgumentNullException("control");
			if (!this.IsSupported(control.GetType())) throw new NotSupportedException(String.Format("Control '{0}' not supported in this version", control.GetType()));
			if (parameters == null) throw new ArgumentNullException("parameters");

			return this.providers[control.GetType()].TryGetQueryExecutionContext(serviceProvider, control, parameters, validationResult, out queryExecutionContext);
		}





		/// <summary>
		/// The serviceProvider argument is ignored. Each call returns a new ValidationResult built
		/// with true.
		/// </summary>
		public IValidationResult CreateValidationResult(IServiceProvider serviceProvider) {
			return new ValidationResult(true);
		}

		public void Reset(Control control) {
			if (control == null) throw new ArgumentNullException("control");

			Type vType = control.GetType();

			if (this.IsSupported(vType)) this.providers[vType].Reset(control);
		}

		public NavigatorListTemplateInfo[] GetListTemplates(Control control) {
			if (control == null) throw new ArgumentNullException("control");

			Type vType = control.GetType();

			return this.IsSupported(vType) ? this.providers[vType].GetListTemplates(control) : null;
		}

		public NavigatorListInfoCollection GetListInfo(Control control) {
			if (control == null) throw new ArgumentNullException("control");

			Type vType = control.GetType();

			return this.IsSupported(vType) ? this.providers[vType].GetListInfo(control) : null;
		}



		public SelectPlanInfo[] GetPlans(Control control) {
			if (control == null) throw new ArgumentNullException("control");

			Type vType = control.GetType();

			// Unlike the other getters, this returns an empty array rather than null for an
			// unsupported control, so callers can enumerate the result without a null check.
			return this.IsSupported(vType) ? this.providers[vType].GetPlans(control) : new SelectPlanInfo[0];
		}

		public SelectPlanInfo GetSelectedPlan(Control control) {
			if (control == null) throw new ArgumentNullException("control");

			Type vType = control.GetType();

			return this.IsSupported(vType) ? this.providers[vType].GetSelectedPlan(control) : null;
		}

		public void TogglePlan(Control control, String planName) {
			if (control == null) throw new ArgumentNullException("control");
			// A null or empty plan name is rejected before the support check, even for controls
			// that would be ignored.
			if (String.IsNullOrEmpty(planName)) throw new ArgumentException("Value cannot be null or empty.", "planName");

			Type vType = control.GetType();

			if (this.IsSupported(vType)) this.providers[vType].TogglePlan(control, planName);
		}



		/// <summary>
		/// Does nothing for unsupported controls. The pattern-name overload below follows the same
		/// rule.
		/// </summary>
		public void UpdateView(Control control) {
			if (control == null) throw new ArgumentNullException("control");

			if (this.IsSupported(control.GetType())) this.providers[control.GetType()].UpdateView(control);
		}

		public void UpdateView(Control control, String patternName) {
			if (control == null) throw new ArgumentNullException("control");

			if (this.IsSupported(control.GetType())) this.providers[control.GetType()].UpdateView(control, patternName);
		}
	}
}
