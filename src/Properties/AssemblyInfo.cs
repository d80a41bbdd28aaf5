using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Dropresize")]
[assembly: AssemblyProduct("Dropresize")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("Dropresize.Tests")]
