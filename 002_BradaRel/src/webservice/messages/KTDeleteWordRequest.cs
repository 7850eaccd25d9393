/*
 * GET request whose single parameter is the id of the word to delete, sent with credentials and
 * the session header.
 */
using BradaRel.controllers;
using BradaRel.dialogs;
using BradaRel.exceptions;

namespace BradaRel.webservice.messages
{
    public class KTDeleteWordRequest : KTGetRequest
    {
        
        public KTDeleteWordRequest(string user, string password, string sessionId, string wordId)
            :base(user,password,sessionId,wordId)
        {
        }

    }
}
