/*
 * Wraps a parsed connectioncheckType reply in a KTMessage by storing it as content; no headers or
 * status are set here.
 */
using Microsoft.Win32;
using System.Security.Cryptography;
using BradaRel.util;
using BradaRel.controllers;

namespace BradaRel.webservice.messages
{
    public class ConnectionCheckResponse : KTMessage<model.xml.ConnectionCheckResponse.connectioncheckType> {
        public ConnectionCheckResponse(model.xml.ConnectionCheckResponse.connectioncheckType content): base () 
        {
            this.SetContent(content);
        }
    }
}
