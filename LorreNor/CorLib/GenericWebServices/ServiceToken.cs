/*
 * Describes a service by four strings: domain, service name, version and type. They are stored
 * under fixed short keys in the token's property map and read back through handles kept in fields.
 */
using System;

namespace CorLib.GenericWebServices
{
	[WebServiceToken("ST", "0")]
	public sealed class ServiceToken : AbstractToken
	{
		private readonly IParameterValue domainName;
		private readonly IParameterValue serviceName;
		private readonly IParameterValue serviceVersion;
		private readonly IParameterValue serviceType;

		public ServiceToken()
		{
			// The public constructor registers the same four keys with empty values. Registering
			// any key a second time would throw, so each constructor registers it once.
			this.domainName = RegisterProperty("DN", String.Empty);
			this.serviceName = RegisterProperty("SN", String.Empty);
			this.serviceVersion = RegisterProperty("V", String.Empty);
			this.serviceType = RegisterProperty("SVCT", String.Empty);
		}

		internal ServiceToken(string domainName, string serviceName, string serviceVersion, string serviceType)
		{
			this.domainName = RegisterProperty("DN", domainName);
			this.serviceName = RegisterProperty("SN", serviceName);
			this.serviceVersion = RegisterProperty("V", serviceVersion);
			this.serviceType = RegisterProperty("SVCT", serviceType);
		}

		public string DomainName { get { return this.domainName.Value; } }

		public string ServiceName { get { return this.serviceName.Value; } }

		public string ServiceVersion { get { return this.serviceVersion.Value; } }

		public string ServiceType { get { return this.serviceType.Value; } }
	}
}
