/*
 * Turns an arbitrary name into a name usable as a VB project name or namespace, using the same
 * routine for both. The populate hooks do nothing for this language.
 */
using csUnit.DefEnvIntegration.LanguageSupport;

namespace csUnit.DefEnvIntegration.LanguageSupport
{
	/// <summary>
	/// Support functionality for VB projects under Visual Studio .NET 2003+
	/// </summary>
	internal class VB7Support : ILanguageSupport
	{
        /// <summary>
        /// Keeps letters, digits, underscores and any unlisted character, and replaces each listed
        /// punctuation or space with "_". A leading digit gets a "_" prefix. For example, "1st App"
        /// becomes "_1st_App".
        /// </summary>
        private string EnsureLegalName(string Name) 
		{
            int nameLength = Name.Length;
            string result = "";
            if (nameLength > 0)
            {
                // Only the first character of the original name is checked. The prefix is added
                // before the loop, so the digit itself is kept.
                if (Name[0] >= '0' && Name[0] <= '9')
                {
                    result = "_";
                }
            }

            for(int i = 0; i < nameLength; i++)
            {	
                char c = Name[i];
                switch (c)
                {
                    // valid characters
                    case '_':
                        result = result + c;
                        break;
                    // convert these characters to an underscore
                    case '@':
                    case '%':
                    case '$':
                    case '#':
                    case '+':
                    case '^':
                    case '=':
                    case '!':
                    case '[':
                    case ']':
                    case '{':
                    case '}':
                    case '.':
                    case '\'':
                    case '&':
                    case ' ':
                    case '~':
                    case '(':
                    case ')':
                    case '-':
                    case '`':
                    case ';':
                    case ',':
                        result = result + '_';
                        break;
                    // Letters, digits and any character not listed above, including non-ASCII
                    // ones, are kept unchanged.
                    default:
                        result = result + c;
                        break;
                }
            }

            // Empty namespace names are problematic
            if (result == "")
            {
                // Only an empty input reaches this, because every input character adds exactly one
                // character to the result.
                result = "My";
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
