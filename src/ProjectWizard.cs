using System;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using VSLangProj;

using csUnit.Interfaces;

namespace csUnit.DefEnvIntegration
{
	/// <summary>
	/// The implementation of the wizard that creates a project from a framework and
	/// copies the source files to the new project's folder 
	/// </summary>
	internal class ProjectWizard : IWizard
	{
		#region Fields

        private ParameterDictionary Parameters = new ParameterDictionary();
        private bool Exclusive;
        private string SolutionName;
        private bool Silent;
        #endregion

		#region Implementation of IWizard

		/// <summary>
		/// ContextParams follow the host layout: 1 project name, 2 local directory, 3 installation
		/// directory, 4 exclusive flag, 5 solution name, 6 silent flag.
		/// </summary>
		public wizardResult Execute(object[] ContextParams, object[] CustomParams, LanguageHelper Language, string ConfigPath)
		{
			// strings coming from user input
			Parameters["SUPPLIED_PROJECT_NAME"] = (string)ContextParams[1];
			Parameters["LOCAL_DIRECTORY"] = (string)ContextParams[2];
			Parameters["INSTALLATION_DIRECTORY"] = (string)ContextParams[3];	

			// Striped down name that is legal for the current language
			Parameters["SAFE_PROJECT_NAME"] = Language.EnsureLegalProjectName(Parameters["SUPPLIED_PROJECT_NAME"]);
            // Derived from the already sanitized project name, not the supplied one.
            Parameters["SAFE_NAMESPACE_NAME"] = Language.CreateLegalNameSpace(Parameters["SAFE_PROJECT_NAME"]);

			// A GUID for replacement in the project files
			Parameters["GUID_#1"] = System.Guid.NewGuid().ToString("D");

			// get input parameters
            Exclusive = (bool)ContextParams[4];
            // Silent is read but not used further here.
            SolutionName = (string)ContextParams[5];
            Silent = (bool)ContextParams[6];

			// setup the project in Visual Studio
			Solution OpenSolution = GenericWizard.VisualStudio.Solution;
			// When exclusive, the open solution is closed and saved before a new one is created.
			if (Exclusive) 
			{
				// Exclusive project, an existing solution will be closed
				// and this project added to a new solution.
                OpenSolution.Close(true);

				// create a new solution file
				if (SolutionName.Length > 0)
				{
					//assume file name ends in .sln
					string RealPath = Parameters["LOCAL_DIRECTORY"].Substring(0, Parameters["LOCAL_DIRECTORY"].Length - Parameters["SUPPLIED_PROJECT_NAME"].Length); 
					// Strips the project name from the end of the local directory to get the
					// folder of the solution, e.g. "C:\Work\Proj" with "Proj" gives "C:\Work\".
					OpenSolution.Create(RealPath, SolutionName);
				}
			}

			// ConfigPath must end with a separator because the paths are joined by plain
			// concatenation.
			string TemplatePath = ConfigPath + Language.ProjectTemplate;
			Project NewProject = OpenSolution.AddFromTemplate(
				TemplatePath,
				Parameters["LOCAL_DIRECTORY"],
				Parameters["SAFE_PROJECT_NAME"],
				false);

			if (NewProject != null)
			{
				// Runs before the sources are populated so languages can add parameters such as
				// the code page used by the templates.
				Language.PrePopulate(NewProject, Parameters);

				WizardHelper.AddStandardReferences(NewProject);
                
                wizardResult retval = WizardHelper.AddSourceFilesToProject(
					NewProject,
					ConfigPath,
					Language.SourceFiles,
					Parameters);

				// Runs after the files exist in the project, so per-file settings can be applied.
				Language.PostPopulate(NewProject, Parameters);

                return retval;
			}

			return wizardResult.wizardResultFailure;
		}
		#endregion
	}
}
