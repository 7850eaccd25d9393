namespace StaveringshifkerOutlook.Properties {

	[global::System.CodeDom.Compiler.GeneratedCode( "System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0" )]
	[global::System.Diagnostics.DebuggerNonUserCode]
	internal class Resources {

		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources( ) {
		}

		[global::System.ComponentModel.EditorBrowsable( global::System.ComponentModel.EditorBrowsableState.Advanced )]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if ( resourceMan == null ) {
					resourceMan = new global::System.Resources.ResourceManager( "StaveringshifkerOutlook.Properties.Resources", typeof( Resources ).Assembly );
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsable( global::System.ComponentModel.EditorBrowsableState.Advanced )]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static global::System.Drawing.Bitmap BekijkWoordenlijst {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "BekijkWoordenlijst", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap delete {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "delete", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap delete_icon {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "delete_icon", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap icon_evaluate_text {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "icon_evaluate_text", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap icon_FA {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "icon_FA", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap icon_options {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "icon_options", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap icon_show_sidebar {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "icon_show_sidebar", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap icon_view_ignoredlist {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "icon_view_ignoredlist", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap icon_view_wordlist {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "icon_view_wordlist", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap TorbeRel_logo {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "TorbeRel_logo", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap kt_icon {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "kt_icon", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap kt_logo_zeerklein {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "kt_logo_zeerklein", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap ListAdminSelected__Instellingen_ {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "ListAdminSelected__Instellingen_", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap Logo_groot {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "Logo_groot", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap marking_icon {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "marking_icon", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap NameManager {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "NameManager", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap NewO12IssueTrackingTool {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "NewO12IssueTrackingTool", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap NewTaskRequest__Ingediende_woorden_ {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "NewTaskRequest__Ingediende_woorden_", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap NoResponseRequiredForInvitation__Taalniveaus_ {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "NoResponseRequiredForInvitation__Taalniveaus_", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap ShapeHelp__HelpFAQ_ {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "ShapeHelp__HelpFAQ_", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap SpellCheck__Taal_ {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "SpellCheck__Taal_", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap spelling_icon {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "spelling_icon", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap Prirarel_Frysk_embleem_web_icon {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "Prirarel_Frysk_embleem_web_icon", resourceCulture );
			}
		}

		internal static global::System.Drawing.Bitmap toonpanel {
			get {
				return (global::System.Drawing.Bitmap)ResourceManager.GetObject( "toonpanel", resourceCulture );
			}
		}
	}
}
