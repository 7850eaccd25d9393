// Stand-in of Microsoft.Identity.Client.Desktop's WithWindowsBroker: the Windows account broker (WAM)
// does not exist here, so the builder is handed back unchanged and MSAL runs without a broker.
namespace Microsoft.Identity.Client.Desktop {

	public static class WamExtension {

		public static PublicClientApplicationBuilder WithWindowsBroker( this PublicClientApplicationBuilder builder, bool enableBroker = true ) {

			return builder;
		}
	}
}
