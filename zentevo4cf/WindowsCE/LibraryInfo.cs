/*
 * Builds a one-line description of this library from its assembly's product attribute, name and
 * version.
 */
using System.Reflection;

namespace Zentevo.WindowsCE
{
	public class LibraryInfo
	{
		/// <summary>
		/// Product, assembly name and version of this library.
		/// </summary>
		public string ProductInformation
		{
			get
			{
				Assembly assembly = typeof(LibraryInfo).Assembly;
				AssemblyName name = assembly.GetName();
				// The cast needs the assembly to carry an AssemblyProduct attribute.
				AssemblyProductAttribute product = (AssemblyProductAttribute) System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
				return string.Format("{0} ({1}.dll {2})", product.Product, name.Name, name.Version);
			}
		}
	}
}
