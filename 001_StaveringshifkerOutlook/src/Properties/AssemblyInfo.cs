using System.Reflection;
using System.Runtime.InteropServices;

// The About box and the web-service headers show the version of this assembly.
[assembly: AssemblyTitle( "StaveringshifkerOutlook" )]
[assembly: AssemblyProduct( "StaveringshifkerOutlook" )]
[assembly: AssemblyCompany( "" )]
[assembly: ComVisible( false )]
[assembly: AssemblyVersion( "1.0.0.0" )]
[assembly: AssemblyFileVersion( "1.0.0.0" )]
