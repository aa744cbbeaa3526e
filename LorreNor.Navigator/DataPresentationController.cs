/*
 * Routes getting, setting and resetting of a control's data presentation template to a provider
 * chosen by the control's exact runtime type. The UltraGrid provider is registered at
 * construction, and others can be added through AddProvider. Get and Set throw
 * NotSupportedException for unregistered control types, while Reset ignores them.
 */
namespace LorreNor.Navigator {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	using Infragistics.Win.UltraWinGrid;
	
	using LorreNor.Templates;


	public sealed class DataPresentationController : Component, IPresentationProvider {
		/// <summary>
		/// Providers keyed by exact control type. A subclass of a registered control needs its own
		/// entry.
		/// </summary>
		private readonly Dictionary<Type, IPresentationProvider> providers;


		public DataPresentationController() {
			this.providers = new Dictionary<Type, IPresentationProvider>();

			this.AddProvider(typeof(UltraGrid), new UltraGridPresentationProvider());
		}




		/// <summary>
		/// Null types and null providers are rejected first. Only types deriving from Control are
		/// accepted, and a second registration for the same type throws.
		/// </summary>
		public void AddProvider(Type controlType, IPresentationProvider provider) {
			if (controlType == null) throw new ArgumentNullException("controlType");
			if (provider == null) throw new ArgumentNullException("provider");
			if (!controlType.IsSubclassOf(typeof(Control))) throw new NotSupportedException(String.Format("Type '{0}' not supported", controlType));
			if (this.IsSupported(controlType)) throw new InvalidOperationException(String.Format("Provider for '{0}' already exists", controlType));

			this.providers[controlType] = provider;
		}

		public Boolean TryGetProvider(Type controlType, out IPresentationProvider provider) {
			if (controlType == null) throw new ArgumentNullException("controlType");

			// The out value is cleared first so it is null whenever false is returned.
			provider = null;

			if (!this.IsSupported(controlType)) return false;

			provider = this.providers[controlType];

			return true;
		}

		public IPresentationProvider GetProvider(Type controlType) {
			if (controlType == null) throw new ArgumentNullException("controlType");
			if (!this.IsSupported(controlType)) throw new NotSupportedException(String.Format("Provider for '{0}' does not exists", controlType));

			return this.providers[controlType];
		}

		public Boolean IsSupported(Type controlType) {
			if (controlType == null) throw new ArgumentNullException("controlType");

			return this.providers.ContainsKey(controlType) && (this.providers[controlType] != null);
		}




		public ITemplateContainerType GetPresentation(Control control) {
			if (control == null) throw new ArgumentNullException("control");
			// Unlike Reset, an unregistered control type throws here instead of yielding null.
			if (!this.IsSupported(control.GetType())) throw new NotSupportedException(String.Format("Control '{0}' not supported", control.GetType()));

			return this.providers[control.GetType()].GetPresentation(control);
		}



		public void SetPresentation(IServiceProvider serviceProvider, Control control, ITemplateContainerType value) {
			if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
			if (control == null) throw new ArgumentNullException("control");
			if (value == null) throw new ArgumentNullException("value");
			if (!this.IsSupported(control.GetType())) throw new NotSupportedException(String.Format("Control '{0}' not supported", control.GetType()));

			this.providers[control.GetType()].SetPresentation(serviceProvider, control, value);
		}

		public void SetPresentation(IServiceProvider serviceProvider, String communicationContextName, Control control, ITemplateContainerType value) {
			if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
			if (control == null) throw new ArgumentNullException("control");
			if (value == null) throw new ArgumentNullException("value");
			if (!this.IsSupported(control.GetType())) throw new NotSupportedException(String.Format("Control '{0}' not supported", control.GetType()));

			// Forwards to the provider's five-argument overload with a null sites value. The
			// overload below passes its sites value through.
			this.providers[control.GetType()].SetPresentation(serviceProvider, communicationContextName, null, control, value);
		}

		public void SetPresentation(IServiceProvider serviceProvider, String communicationContextName, String sites, Control control, ITemplateContainerType value) {
			if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
			if (control == null) throw new ArgumentNullException("control");
			if (value == null) throw new ArgumentNullException("value");
			if (!this.IsSupported(control.GetType())) throw new NotSupportedException(String.Format("Control '{0}' not supported", control.GetType()));

			this.providers[control.GetType()].SetPresentation(serviceProvider, communicationContextName, sites, control, value);
		}





		/// <summary>
		/// Silently ignores controls with no registered provider.
		/// </summary>
		public void Reset(Control control) {
			if (control == null) throw new ArgumentNullException("control");

			if (this.IsSupported(control.GetType())) this.providers[control.GetType()].Reset(control);
		}
	}
}
