/*
 * Holds a username, password and license key, where the key is the Base64 text of the UTF-8 string
 * "username:password". The constructor decodes a non-empty key into username and password; with no
 * key, it builds the key from the username and password instead. The three values are read-only
 * after construction.
 */
using System;
using System.Text;

namespace BradaRel.config
{
    public class Authentication
    {
        public static readonly char Seperator = ':';
        private static readonly Encoding _encoding = Encoding.UTF8;

        private string _username;
        private string _password;
        private string _licenseKey;

        public string Username
        {
            get { return _username; }
        }

        public string Password
        {
            get { return _password; }
        }

        public string LicenseKey
        {
            get { return _licenseKey; }
        }

        /// <summary>
        /// When a key is supplied, the username and password arguments are used only as a fallback
        /// if decoding fails.
        /// </summary>
        public Authentication(string username, string password, string licenseKey)
        {
            if (!string.IsNullOrEmpty(licenseKey))
            {
                decodeLicenseKey(username, password, licenseKey);
            }
            else
            {
                _username = username;
                _password = password;
                encodeLicenseKey(username, password, licenseKey);
            }
        }

        private void decodeLicenseKey(string username, string password, string licenseKey)
        {
            _licenseKey = licenseKey;
            try
            {
                // Text that is not valid Base64 throws here, and the catch then falls back to the
                // arguments.
                byte[] temp = Convert.FromBase64String(_licenseKey);
                string decoded = _encoding.GetString(temp);
                // The split is at the first separator, so "ab:c:d" gives username "ab" and
                // password "c:d". With no separator, IndexOf returns -1, Substring throws, and the
                // catch falls back to the arguments.
                int indexOfSeperator = decoded.IndexOf(Seperator);
                _username = decoded.Substring(0, indexOfSeperator);
                _password = decoded.Substring(indexOfSeperator + 1);
            }
            catch (Exception)
            {
                // On any failure, the supplied key stays in _licenseKey alongside the fallback
                // credentials.
                _username = username;
                _password = password;
            }
        }

        private void encodeLicenseKey(string username, string password, string licenseKey)
        {
            _username = username;
            _password = password;
            // A missing username or password gives an empty key rather than an encoding of a
            // partial pair.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                _licenseKey = string.Empty;
                return;
            }

            string key = username + Seperator.ToString() + password;
            try
            {
                _licenseKey = Convert.ToBase64String(_encoding.GetBytes(key));
            }
            catch (Exception)
            {
                _licenseKey = licenseKey;
            }
        }
    }
}
