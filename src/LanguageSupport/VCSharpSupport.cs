/*
 * Turns a name into a C# identifier by keeping only ASCII letters, digits and underscores. The
 * same rule serves project names and namespaces, and the populate hooks do nothing.
 */
using csUnit.DefEnvIntegration.LanguageSupport;

namespace csUnit.DefEnvIntegration.LanguageSupport
{
	/// <summary>
	/// Implementation for supporting Visual C#
	/// </summary>
	internal class VCSharpSupport : ILanguageSupport
	{
		/// <summary>
		/// For example, "3D Test-1" drops the space and the hyphen to give "3DTest1", whose leading
		/// digit then makes it "My3DTest1". A name with no kept characters becomes "My".
		/// </summary>
		private string EnsureLegalName(string Name) 
		{
			int nameLength = Name.Length;
			string result = "";
			for(int i = 0; i < nameLength; i++)
			{	
				char c = Name[i];
				if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
				{
					result = result + c;
				}
				else
				{
					if ((c == '_') || (c >= '0' && c <= '9'))
					{
						result = result + c;
					}
				}
			}

			// namespaces can't be empty and must be a valid C# identifier
			if (result == "") 
			{
				result = "My";
			}
			else
			{
				if ((result[0] >= '0') && (result[0] <= '9'))
				{
					result = "My" + result;
				}
			}
			return result;
		}

        public string CreateLegalNameSpace(string ProjectName) 
		{		
			return this.EnsureLegalName(ProjectName);
		}

		public string EnsureLegalProjectName(string Name) 
		{		
			return this.EnsureLegalName(Name);
		}

		public void PrePopulate(EnvDTE.Project TargetProject, ParameterDictionary Parameters) 
		{
		}

		public void PostPopulate(EnvDTE.Project TargetProject, ParameterDictionary Parameters) 
		{
		}
	}
}
