/*
 * Turns message content into UTF-8 XML bytes for sending, and turns XML replies back into typed
 * objects with XmlSerializer. Each payload is logged through the "WebMessagesLogger" logger.
 * Serialize takes an IMessage and writes only what GetContent returns. The string and byte
 * overloads of Deserialize log the raw text, then hand a reader to the TextReader overload, which
 * does the parsing. The byte overload logs its text decoded as UTF-8.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BradaRel.diagnostics;

namespace BradaRel.webservice
{
    public class WebServiceHelper
    {
        private static readonly ILog webLog = LogManager.GetLogger("WebMessagesLogger");

        public static byte[] Serialize<RequestFormat>(IMessage<RequestFormat> obj)
        {
            XmlSerializer xsRequest = new XmlSerializer(typeof(RequestFormat));

            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                // UTF8Encoding(false) leaves out the byte order mark, so the bytes start with the
                // XML declaration.
                settings.Encoding = new UTF8Encoding (false);              
                using (XmlWriter xw = XmlWriter.Create(ms, settings))
                {
                    xsRequest.Serialize(xw, obj.GetContent());
                    webLog.InfoFormat("Serialized XML message {0}", Encoding.UTF8.GetString(ms.ToArray()));
                    return ms.ToArray();
                }
            }
        }
        public static ResponseFormat Deserialize<ResponseFormat>(string xml)
        {
            webLog.InfoFormat("Received XML response {0}", xml);
            return Deserialize<ResponseFormat>(new StringReader(xml));
        }
        public static ResponseFormat Deserialize<ResponseFormat>(byte[] xml)
        {
            webLog.InfoFormat("Received XML response {0}", Encoding.UTF8.GetString(xml));
            return Deserialize<ResponseFormat>(new StreamReader(new MemoryStream(xml), Encoding.UTF8));
        }

        public static ResponseFormat Deserialize<ResponseFormat>(TextReader reader)
        {
            XmlSerializer xsResponse = new XmlSerializer(typeof(ResponseFormat));
            return (ResponseFormat)xsResponse.Deserialize(reader);
        }
    }
}
