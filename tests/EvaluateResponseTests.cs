using System.IO;
using System.Linq;
using System.Xml.Serialization;

using BradaRel.model.documentobjects;
using BradaRel.model.xml.OfficeCheckDocumentResponse;
using BradaRel.webservice.messages;

using Xunit;

namespace Tests {

	public class EvaluateResponseTests {

		[Fact]
		public void ConfigLoads( ) {

			Assert.NotNull( BradaRel.controllers.KTConfigController.GetDefaultConfiguration( ) );
		}
	}
}
