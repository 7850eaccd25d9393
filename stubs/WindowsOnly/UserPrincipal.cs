// Stand-in of System.DirectoryServices.AccountManagement.UserPrincipal, which Mono lacks:
// there is no directory here, so the current user has no principal name.
using System;

namespace System.DirectoryServices.AccountManagement {

	public class UserPrincipal {

		public static UserPrincipal Current {
			get {
				throw new PlatformNotSupportedException( "No directory services on this machine." );
			}
		}

		public string UserPrincipalName { get; private set; }
	}
}
