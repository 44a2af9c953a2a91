using System;
using Microsoft.VisualStudio.VCCodeModel;
using Microsoft.VisualStudio.VCProjectEngine;

namespace csUnit.DefEnvIntegration.LanguageSupport
{
	/// <summary>
	/// Create a namespace safe ID from a string project name
	/// </summary>
	internal class VC7Support : ILanguageSupport
	{
		/// <summary>
		/// Appends 1, 2, 3 ... to the name until the C++ language manager accepts it and it is not
		/// reserved, e.g. "class" may become "class1".
		/// </summary>
		public string CreateLegalNameSpace(string ProjectName) 
		{	
			string Result = ProjectName;

			VCLanguageManager VCLangMgr = (VCLanguageManager)GenericWizard.VisualStudio.GetObject("VCLanguageManager");
			long Index = 0;
	
			// Does not end if no numeric suffix makes the name valid.
			while ((!VCLangMgr.ValidateIdentifier(Result)) || VCLangMgr.IsReservedName(Result, true))
			{		
				Index ++;
				Result = ProjectName + Index.ToString();
			}

			return Result;
		}

		public string EnsureLegalProjectName(string Name) 
		{
			// Keeps ASCII letters always, and digits or underscores only after the first kept
			// character, e.g. "_9ab_1" gives "ab_1".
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
                        if (result.Length > 0)
						    result = result + c;
					}
				}
			}

            // namespaces can't be empty and must be a valid C++ identifier
			if (result == "") 
			{
				result = "My";
			}
			else
			{
				// The first kept character is always a letter here, so this test never succeeds.
				if ((result[0] >= '0') && (result[0] <= '9'))
				{
					result = "My" + result;
				}
			}
			return result;
		}

		public void PrePopulate(EnvDTE.Project TargetProject, ParameterDictionary Parameters) 
		{
			if (TargetProject.Object is VCProject)
			{
				VCProject VCProj = (VCProject)TargetProject.Object;
				// Set before the template is populated so the project root namespace matches the
				// SAFE_NAMESPACE_NAME placeholder.
				VCProj.RootNamespace = Parameters["SAFE_NAMESPACE_NAME"];
			}

			string LangIDString;
			long LocaleID;

			LocaleID = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
			// The low 10 bits of the LCID are the primary language id, e.g. 0x0409 gives 9.
			LangIDString =  System.Convert.ToString((LocaleID & 0x3FF));
			Parameters["PRIMARY_LANG_ID"] = LangIDString;
			// Dividing by 0x400 shifts out those 10 bits and the next 6 are the sublanguage id, so
			// 0x0409 gives 1; the sort id bits above them are masked off.
			LangIDString =  System.Convert.ToString((LocaleID / 0x400) & 0x3F);
			Parameters["SUB_LANG_ID"] = LangIDString;
			LangIDString =  System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage.ToString();
			Parameters["CODE_PAGE"] = LangIDString;
		}

		public void PostPopulate(EnvDTE.Project TargetProject, ParameterDictionary Parameters) 
		{
			if (TargetProject.Object is VCProject)
			{
				VCProject VCProj = (VCProject)TargetProject.Object;
				// Looked up after the source files are added, since StdAfx.cpp comes from the
				// template list.
				VCFile StdAfxFile = (VCFile)((IVCCollection)VCProj.Files).Item("StdAfx.cpp");

				// if there is a StdAfx.cpp file, make sure it is enabled for
				// precompiled header support.
				if (StdAfxFile != null)
				{
					IVCCollection Configurations = (IVCCollection)StdAfxFile.FileConfigurations;
					VCFileConfiguration tmpConfig = (VCFileConfiguration)Configurations.Item("Debug");
					VCCLCompilerTool tmpTool =  (VCCLCompilerTool)tmpConfig.Tool;
					// StdAfx.cpp creates the precompiled header in both the Debug and Release
					// configurations.
					tmpTool.UsePrecompiledHeader = pchOption.pchCreateUsingSpecific;

					tmpConfig = (VCFileConfiguration)Configurations.Item("Release");
					tmpTool =  (VCCLCompilerTool)tmpConfig.Tool;
					tmpTool.UsePrecompiledHeader = pchOption.pchCreateUsingSpecific;
				}
			}
		}
	}
}
