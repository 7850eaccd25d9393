// Stand-in of WiX DTF's Microsoft.Deployment.WindowsInstaller.Session (Windows Installer does not exist here):
// the installer's property table, of which the code only sets properties.
using System.Collections.Generic;

namespace Microsoft.Deployment.WindowsInstaller {

	public class Session {

		private readonly Dictionary<string, string> properties = new Dictionary<string, string>( );

		public string this[string property] {
			get {
				string value;
				return properties.TryGetValue( property, out value ) ? value : string.Empty;
			}
			set {
				properties[property] = value;
			}
		}
	}
}
