// Replacement of the spell-check web service: the HTTP routes under /api/ that KTWebServiceProxy calls.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BradaRel.model.xml.ConnectionCheckResponse;
using BradaRel.model.xml.KTWlbWord;
using BradaRel.model.xml.OfficeCheckDocumentRequest;
using BradaRel.model.xml.OfficeWordsResponse;
using Configuration = BradaRel.OfficeConfigurationResponse.configuration;

namespace SpellServer {

	/// <summary>
	/// Listens on the loopback address and answers one request after another. connection-check
	/// needs no credentials; every other route must first pass Basic authentication against the one
	/// user and password given to the constructor. It then goes by method and path to the checker,
	/// the per-user word lists or MeetlatRoutes, and any other route gets 404. ReadXml and WriteXml
	/// are shared with MeetlatRoutes: a body that fails to read sets 400 and gives null, so the
	/// caller writes nothing more. An exception from a route is logged and turned into status 500
	/// before the response is closed.
	/// </summary>
	public class Server {

		private readonly int port;

		private readonly string user;

		private readonly string password;

		private readonly Checker checker;

		private readonly Configuration configuration;

		private readonly PersonalWordLists wordLists = new PersonalWordLists( );

		private readonly MeetlatRoutes meetlat = new MeetlatRoutes( );

		public Server( int port, string user, string password, Checker checker, Configuration configuration ) {

			this.port = port;
			this.user = user;
			this.password = password;
			this.checker = checker;
			this.configuration = configuration;
		}

		// Answers one request at a time until the process is killed.
		public void Run( ) {

			var listener = new HttpListener( );
			listener.Prefixes.Add( "http://127.0.0.1:" + port + "/api/" );
			listener.Start( );
			Console.WriteLine( "SpellServer listening on http://127.0.0.1:{0}/api/", port );
			while ( true ) {

				HttpListenerContext context = listener.GetContext( );
				HttpListenerResponse response = context.Response;
				response.AddHeader( "X-Request-Id", context.Request.Headers["X-Request-Id"] ?? Guid.NewGuid( ).ToString( ) );
				try {

					Answer( context.Request, response );
				}
				catch ( Exception e ) {

					Console.WriteLine( e );
					response.StatusCode = 500;
				}
				Console.WriteLine( "{0} {1} {2}", context.Request.HttpMethod, context.Request.Url.PathAndQuery, response.StatusCode );
				response.Close( );
			}
		}

		private void Answer( HttpListenerRequest request, HttpListenerResponse response ) {

			string path = Uri.UnescapeDataString( request.Url.AbsolutePath.Substring( "/api/".Length ) );
			string method = request.HttpMethod;

			if ( method == "GET" && path == "connection-check" ) {

				WriteXml( response, new connectioncheckType { clientIp = request.RemoteEndPoint.Address.ToString( ), ipInWhitelist = "true" } );
				return;
			}

			string name = Authenticate( request );
			if ( name == null ) {

				response.StatusCode = 401;
				response.AddHeader( "WWW-Authenticate", "Basic realm=\"SpellServer\"" );
				return;
			}

			if ( method == "GET" && path == "configuration" ) {

				WriteXml( response, configuration );
			}
			else if ( method == "POST" && path == "ms-document-request" ) {

				var document = ReadXml<msdocumentrequest>( request, response );
				if ( document != null ) {

					WriteXml( response, checker.Check( document, wordLists.Accepted( name ), configuration ) );
				}
			}
			else if ( method == "GET" && path == "words" ) {

				WriteXml( response, new words { word = wordLists.Words( name ) } );
			}
			else if ( method == "POST" && path == "words" ) {

				var added = ReadXml<word>( request, response );
				if ( added != null ) {

					WriteXml( response, wordLists.Add( name, added ) );
				}
			}
			else if ( method == "DELETE" && path.StartsWith( "words/" ) && long.TryParse( path.Substring( "words/".Length ), out long id ) ) {

				word removed = wordLists.Remove( name, id );
				if ( removed != null ) {

					WriteXml( response, removed );
				}
				else {

					response.StatusCode = 404;
				}
			}
			else if ( path.StartsWith( "meetlat/" ) ) {

				meetlat.Answer( method, path.Substring( "meetlat/".Length ), request, response );
			}
			else if ( method == "GET" && path.StartsWith( "elearning/" ) ) {

				// The e-learning page itself is not served: the add-in only hands this address to the browser.
				response.StatusCode = 302;
				response.RedirectLocation = "http://127.0.0.1:" + port + "/elearning-page/" + path.Substring( "elearning/".Length );
			}
			else {

				response.StatusCode = 404;
			}
		}

		// The user name when the Basic credentials are this server's, otherwise null.
		private string Authenticate( HttpListenerRequest request ) {

			string header = request.Headers["Authorization"];
			if ( header == null || !header.StartsWith( "Basic ", StringComparison.OrdinalIgnoreCase ) ) {

				return null;
			}
			string pair;
			try {

				pair = Encoding.UTF8.GetString( Convert.FromBase64String( header.Substring( "Basic ".Length ).Trim( ) ) );
			}
			catch ( FormatException ) {

				return null;
			}
			int colon = pair.IndexOf( ':' );
			if ( colon < 0 || pair.Substring( 0, colon ) != user || pair.Substring( colon + 1 ) != password ) {

				return null;
			}
			return user;
		}

		// The body as T; null with status 400 when it is not that XML.
		internal static T ReadXml<T>( HttpListenerRequest request, HttpListenerResponse response ) where T : class {

			try {

				using ( var reader = XmlReader.Create( request.InputStream ) ) {

					return (T)new XmlSerializer( typeof( T ) ).Deserialize( reader );
				}
			}
			catch ( InvalidOperationException e ) {

				Console.WriteLine( e.InnerException?.Message ?? e.Message );
				response.StatusCode = 400;
				return null;
			}
		}

		// As the add-in writes its own bodies: UTF-8 without a byte order mark, with an XML declaration.
		internal static void WriteXml<T>( HttpListenerResponse response, T value ) {

			var names = new XmlSerializerNamespaces( );
			names.Add( "", "" );
			using ( var stream = new MemoryStream( ) ) {

				using ( var writer = XmlWriter.Create( stream, new XmlWriterSettings { Encoding = new UTF8Encoding( false ) } ) ) {

					new XmlSerializer( typeof( T ) ).Serialize( writer, value, names );
				}
				byte[] body = stream.ToArray( );
				response.ContentType = "application/xml; charset=utf-8";
				response.ContentLength64 = body.Length;
				response.OutputStream.Write( body, 0, body.Length );
			}
		}
	}
}
