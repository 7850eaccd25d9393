/*
 * Converts stored values to and from Base64 with a fixed marker prefix, checks username, password
 * and license-key combinations, and turns one combined string into an Authentication. DecodeString
 * strips the prefix only when the decoded text starts with it, so values that were never encoded
 * come back unchanged and can sit alongside encoded ones. GetAuthentication relies on
 * SplitUsernameAndPassword to choose between credential and license-key authentication.
 */
using BradaRel.controllers;
using System;
using System.Linq;
using System.Text;

namespace BradaRel.config
{
	public class EncodeValue
	{
		/// <summary>
		/// Marker added before encoding; DecodeString uses it to tell its own output apart from
		/// other text that happens to be valid Base64.
		/// </summary>
		private static readonly string encodePrefix = "Versleuteld";

		public static string EncodeString(string value)
		{
			return Base64Encode(encodePrefix + value);
		}
		/// <summary>
		/// Example: EncodeString("abc") encodes the prefix followed by "abc", and decoding that
		/// returns "abc". Input that is not Base64, or is Base64 of text without the prefix, is
		/// returned as given.
		/// </summary>
		public static string DecodeString(string value)
		{
			string plain = Base64Decode(value);
			if (!string.IsNullOrEmpty(plain) && plain.StartsWith(encodePrefix))
				return plain.Substring(encodePrefix.Length);

			return value;
		}

		private static string Base64Encode(string plainText)
		{
			try
			{
				var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
				return Convert.ToBase64String(plainTextBytes);
			}
			catch (Exception)
			{
				return plainText;
			}
		}

		private static string Base64Decode(string base64EncodedData)
		{
			try
			{
				var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
				return Encoding.UTF8.GetString(base64EncodedBytes);
			}
			catch (Exception)
			{
				// The empty string tells DecodeString that decoding failed, so it falls back to
				// the original value.
				return string.Empty;
			}
		}

        public static bool ContainsForbiddenValue(string value)
        {
            return (new string[] {"WordGebruiker", "MSW-plug!n", "Plugin4Mail", "Outl8kInstaller"}).Contains(value);
        }

        /// <summary>
        /// No username, password or key gives CredentialsEmpty. A forbidden username or password,
        /// or a license key without both username and password, gives CredentialsInvalid. Anything
        /// else returns true with an empty message, so a key alone is rejected, while full
        /// credentials with or without a key are accepted.
        /// </summary>
        public static bool AreCredentialsValid(string username, string password, out string message, string licenseKey = "")
        {
            bool foundCredentials = !string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password);
            bool foundLicenseKey = !string.IsNullOrWhiteSpace(licenseKey);
            bool hasForbiddenValue = EncodeValue.ContainsForbiddenValue(username) || EncodeValue.ContainsForbiddenValue(password);

            if ((foundCredentials || foundLicenseKey) && ((hasForbiddenValue) || (!foundCredentials && foundLicenseKey)))
            {
                message = BradaRel.Properties.Resources.CredentialsInvalid;
                return false;
            }

            if (foundCredentials || foundLicenseKey)
            {
                message = "";
                return true;
            }

            message = BradaRel.Properties.Resources.CredentialsEmpty;
            return false;
        }

        /// <summary>
        /// Splits at the first separator after trimming. Because index must be greater than 0, a
        /// string that starts with the separator or lacks it returns false with both outputs null.
        /// The password is everything after the separator and may be empty.
        /// </summary>
        public static bool SplitUsernameAndPassword(string together, out string username, out string password)
        {
            together = together.Trim();
            username = null;
            password = null;
            int index = together.IndexOf(Authentication.Seperator);
            if (index > 0)
            {
                username = together.Substring(0, index);
                password = together.Substring(index + 1);
                return true;
            }

            return false;
        }

        /// <summary>
        /// A string that contains the separator after at least one character becomes a username and
        /// password; anything else is passed on as the license key.
        /// </summary>
        public static Authentication GetAuthentication(string licenseKey)
        {
            string username;
            string password;
            if (EncodeValue.SplitUsernameAndPassword(licenseKey, out username, out password))
            {
                return new Authentication(username, password, null);
            }

            return new Authentication(null, null, licenseKey);
        }
    }
}
