/*
 * Attach web contract: a POST on "download" streams an attach for a token string, and
 * CreateDiscoveryToken yields a token pair from an attach token.
 */
using LorreNor.GenericPlatform.GenericServiceModel;
using CorLib.GenericWebServices;

namespace LorreNor.DocumentFlow
{
	[GenericWebServiceContract(Name = "docflow1", Site = "ServerIs", ServiceDiscovery = true, Network="balancer")]
	[GenericPlatform.GenericContractAttribute]
	public interface IDocumentFlowAttachWebService
	{
		[WebOperation("POST", "download")]
		System.IO.Stream DownloadAttach(string token);

		TokenPair CreateDiscoveryToken(AttachToken token);
	}
}
