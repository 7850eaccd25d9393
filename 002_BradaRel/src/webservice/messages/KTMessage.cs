/*
 * Base for the request and response messages. It holds typed content, an optional HTTP status with
 * a validity flag, and a dictionary of header values, plus helpers that subclasses use while
 * building requests. Header names are shared static constants. The setters for request id, app and
 * host names and versions, Azure token and WWW-Authenticate all go through AddHeaderValue.
 * CleanInvalidXmlChars strips characters that XML cannot carry, and GetBasicHTTPAuthString builds
 * the Authorization value.
 */
using BradaRel.controllers;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradaRel.webservice.messages
{
    public class KTMessage<Format> : IMessage<Format>
    {
        public static readonly string HeaderContentType = "Content-type";
        public static readonly string HeaderContentXml = "application/xml";
        public static readonly string HeaderAccept = "Accept";
        public static readonly string HeaderAuth = "Authorization";
        public static readonly string HeaderXSession = "X-Kt-Sessionid";
        public static readonly string HeaderXRequestId = "X-Request-Id";
        public static readonly string HeaderXApplicationName = "X-Kt-Addin-Name";
        public static readonly string HeaderXApplicationVersion = "X-Kt-Addin-Version";
        public static readonly string HeaderXHostApplicationName = "X-Kt-Host-Name";
        public static readonly string HeaderXHostApplicationVersion = "X-Kt-Host-Version";
        public static readonly string HeaderXAzureToken = "X-Kt-Azure-Token";
        public static readonly string HeaderWwwAuthenticate = "Www-Authenticate";
        

        /// <summary>
        /// Matches characters outside the XML character ranges, a high surrogate not followed by a
        /// low one, and a low surrogate not preceded by a high one. Proper surrogate pairs survive.
        /// </summary>
        private static Regex illegalChars = new Regex("[^\\x09\\x0A\\x0D\\x20-\\uD7FF\\uE000-\\uFFFD\\uD800-\\uDFFF]|[\\uD800-\\uDBFF](?![\\uDC00-\\uDFFF])|(?<![\\uD800-\\uDBFF])[\\uDC00-\\uDFFF]", RegexOptions.Compiled);

        private Format _Content;
        /// <summary>
        /// -1 marks that no status has been received yet. HasStatusCode treats any value at or
        /// below zero as absent.
        /// </summary>
        private int _StatusCode = -1;
        private Dictionary<string, string> _HeaderValues = new Dictionary<string, string>();
        private bool _isValid = true;

        public virtual Format GetContent()
        {
            return this._Content;
        }

        public virtual void SetContent(Format content)
        {
            this._Content = content;
        }

        public virtual Boolean HasStatusCode()
        {
            if (this._StatusCode > 0)
                return true;
            else return false;
        }

        public virtual int GetStatusCode()
        {
            return this._StatusCode;
        }

        /// <summary>
        /// Status and validity are set together. isValid defaults to true, so a caller must pass
        /// false to mark a failed status.
        /// </summary>
        public virtual void SetStatusCode(Int32 code, bool isValid = true)
        {
            this._StatusCode = code;
            this._isValid = isValid;
        }

        public virtual Boolean IsValidStatus()
        {
            return this._isValid;
        }

        /// <summary>
        /// Replaces any existing value, so the last call for a name wins; a null value is stored as
        /// is.
        /// </summary>
        public virtual void AddHeaderValue(String name, String value)
        {
            if (this._HeaderValues.ContainsKey(name))
                this._HeaderValues.Remove(name);
            this._HeaderValues.Add(name, value);
        }

        public virtual String GetHeaderValue(String name)
        {
            String value;
            if (this._HeaderValues.TryGetValue(name, out value))
                return value;
            return null;
        }
        
        /// <summary>
        /// Returns an empty string instead of null when no request id header is set.
        /// </summary>
        public virtual String GetRequestId()
        {
            String value = GetHeaderValue(KTMessage<Format>.HeaderXRequestId);
            if (value == null)
            {
                return "";
            }
            else
            {
                return value;
            }
        }

        public virtual void SetRequestId(String value)
        {
            this.AddHeaderValue(KTMessage<Format>.HeaderXRequestId, value);
        }

        public virtual void SetApplicationId(String value)
        {
            this.AddHeaderValue(KTMessage<Format>.HeaderXApplicationName, value);
        }

        public virtual void SetApplicationVersion(String value)
        {
            this.AddHeaderValue(KTMessage<Format>.HeaderXApplicationVersion, value);
        }

        public virtual void SetHostApplicatonName(String value)
        {
            this.AddHeaderValue(KTMessage<Format>.HeaderXHostApplicationName, value);
        }

        public virtual void SetHostApplicationVersion(String value)
        {
            this.AddHeaderValue(KTMessage<Format>.HeaderXHostApplicationVersion, value);
        }

        public virtual String GetWwwAuthenticate()
        {
            return GetHeaderValue(KTMessage<Format>.HeaderWwwAuthenticate);
        }

        public virtual void SetWwwAuthenticate(String value)
        {
            this.AddHeaderValue(KTMessage<Format>.HeaderWwwAuthenticate, value);
        }

        /// <summary>
        /// Any exception is swallowed. Headers set before the failing call stay, and the later ones
        /// are skipped.
        /// </summary>
        public void SetApplicationVersionHeaders()
        {
            try
            {
                this.SetApplicationId(KTAddInController.Instance.GetApplicationId());
                this.SetApplicationVersion(KTAddInController.GetAssemblyVersion().ToString());
                this.SetHostApplicatonName(KTAddInController.HostApplicationName);
                this.SetHostApplicationVersion(KTAddInController.HostApplicationFullVersion);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Returns the live dictionary, so callers see the message's headers directly and can
        /// change them.
        /// </summary>
        public virtual Dictionary<string, string> GetHeaderValues()
        {
            return this._HeaderValues;
        }

        public virtual void SetToken(String token)
        {
            this.AddHeaderValue(KTMessage<Format>.HeaderXAzureToken, token);
        }

        protected static String CleanInvalidXmlChars(String text)
        {
            // We need this for the vertical tab not being allowed as character entity
            text = text.Replace("\v", "\n");
            // For example "a", vertical tab, "b", U+0001 becomes "a", newline, "b": the vertical
            // tab is swapped first, then the regex removes U+0001.
            return illegalChars.Replace(text, "");
        }

        /// <summary>
        /// Joins username and password with a colon, then encodes the result as UTF-8 and Base64.
        /// User "u" and password "p" give "Basic dTpw".
        /// </summary>
        protected String GetBasicHTTPAuthString(String username, String password)
        {
            var encodedCredentials = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(username + ":" + password));
            return "Basic " + encodedCredentials;
        }
    }
}
