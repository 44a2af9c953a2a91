// Stub: stands in for Visual Studio's C++ code model assembly (Microsoft.VisualStudio.VCCodeModel),
// which no registry serves. It holds only the interface and members that VC7Support calls; the host
// hands in the object that implements it.
namespace Microsoft.VisualStudio.VCCodeModel
{
	/// <summary>
	/// The C++ language manager that the host gives out as GetObject("VCLanguageManager").
	/// </summary>
	public interface VCLanguageManager
	{
		/// <summary>
		/// True when Name is a well formed C++ identifier.
		/// </summary>
		bool ValidateIdentifier(string Name);

		/// <summary>
		/// True when Name is reserved by the language.
		/// </summary>
		bool IsReservedName(string Name, bool Option);
	}
}
