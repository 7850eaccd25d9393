/*
 * Connection-check request with string content; the constructor only calls the KTMessage base and
 * sets nothing itself.
 */
using System;
using Microsoft.Win32;
using System.Security.Cryptography;
using BradaRel.util;
using BradaRel.controllers;

namespace BradaRel.webservice.messages
{
    public class ConnectionCheckRequest : KTMessage<String> 
    {
        public ConnectionCheckRequest(): base()
        {
        }
    }
}
