/*
 * Turns a name into a J# identifier by keeping only ASCII letters, digits and underscores, for
 * both project names and namespaces. The populate hooks do nothing.
 */
using csUnit.DefEnvIntegration.LanguageSupport;

namespace csUnit.DefEnvIntegration.LanguageSupport
{
	/// <summary>
	/// Implementation for supporting Visual J#
	/// </summary>
	internal class VJSharpSupport : ILanguageSupport
	{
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
			// Here "-!" leaves "", which becomes "My", and "9x" becomes "My9x".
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
