using System.Reflection;

[assembly: AssemblyTitle("zentevo4cf")]
[assembly: AssemblyProduct("Zentevo PDA Tools")]
[assembly: AssemblyVersion("1.0.7.76")]
