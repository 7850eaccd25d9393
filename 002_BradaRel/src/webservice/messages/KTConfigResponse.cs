/*
 * Holds a parsed office configuration reply as message content; the constructor only stores it and
 * sets no headers.
 */
using BradaRel.model;
using BradaRel.controllers;
using System.Diagnostics.Tracing;

namespace BradaRel.webservice.messages
{
    public class KTConfigResponse : KTMessage<OfficeConfigurationResponse.configuration>
    {
        public KTConfigResponse(OfficeConfigurationResponse.configuration content) :
            base()
        {
            this.SetContent(content);
        }

    }
}
