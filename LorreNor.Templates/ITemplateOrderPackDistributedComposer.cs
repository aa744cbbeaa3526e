/*
 * Defines the stages for splitting an array of order items between a requesting side and an
 * executing side. TryMakeRequest reports through MakeRequestResult whether a transport message was
 * produced for a server or a client, or an error; ParseRequest rebuilds order items from such a
 * message; GetExecutorAddress yields a URI for a given order; MakeResponse builds the reply; and
 * ComposeWithResponse or ComposeWithoutResponse fold a reply, or its absence, back into the order.
 */
using System;

using LorreNor.Shared;
using LorreNor.Validation;

namespace LorreNor.Templates
{

    public enum MakeRequestResult
    {
        /// <summary>
        /// Zero, so a default-initialized value reads as Error.
        /// </summary>
        Error = 0,
        ServerRequest = 1,
        ClientRequest = 2
    }

    public interface ITemplateOrderPackDistributedComposer
    {
        MakeRequestResult TryMakeRequest(
            IServiceProvider environment,
            IPolicyContainer policyContainer,
            Uri packComposerAddress,
            IValidationScope validationScope, 
            TemplateEngineOrderItem[] order, 
            out ITemplateOrderPackTransportMessage transportMessage);

        TemplateEngineOrderItem[] ParseRequest(
            IServiceProvider environment,
            IPolicyContainer policyContainer,
            IValidationScope validationScope,
            ITemplateOrderPackTransportMessage request);
        
        Uri GetExecutorAddress(
            IServiceProvider environment,
            IPolicyContainer policyContainer,
            IValidationScope validationScope, 
            TemplateEngineOrderItem[] order);

        ITemplatePurchasePackTransportMessage MakeResponse(
            IServiceProvider environment,
            IPolicyContainer policyContainer,
            IValidationScope validationScope,
            TemplateEngineOrderItem[] order);


        void ComposeWithResponse(
            IServiceProvider environment,
            IPolicyContainer policyContainer,
            IValidationScope validationScope,
            TemplateEngineOrderItem[] order, 
            ITemplatePurchasePackTransportMessage response);

        void ComposeWithoutResponse(
            IServiceProvider environment,
            IPolicyContainer policyContainer,
            IValidationScope validationScope, 
            TemplateEngineOrderItem[] order);
    }
}
