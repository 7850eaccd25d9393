using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("BradaRel")]
[assembly: AssemblyProduct("BradaRel")]
[assembly: AssemblyCompany("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
