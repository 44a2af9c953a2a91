using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using EnvDTE;
using VSLangProj;

namespace csUnit.DefEnvIntegration
{
	/// <summary>
	/// Functions related to wizard support on managed projects.
	/// </summary>
	internal class WizardHelper
	{
		/// <summary>
		/// Only static helpers; the private constructor blocks instances.
		/// </summary>
		private WizardHelper()
		{
		}

		/// <summary>
		/// Tries to add the "standard" references to this project.
		/// References will be added to System and csUnit.
		/// </summary>
		/// <param name="EOMProject">A managed project to modify</param>
		public static void AddStandardReferences(Project EOMProject)
		{
            string[] references = new string[] { "System", "csUnit" };
            AddReferences(EOMProject, references);
		}

		/// <summary>
		/// Add references to managed projects
		/// </summary>
		/// <param name="EOMProject">A managed project to modify</param>
		/// <param name="Names">List of references to add</param>
		public static void AddReferences(Project EOMProject, string[] Names)
		{
			// Adding references may expand the References node; its prior state is captured and
			// restored afterwards.
			bool Expanded = IsReferencesNodeExpanded(EOMProject);

			// Only a managed project, whose Object is a VSProject, takes references; any other gets
			// none.
			VSProject VSProj = EOMProject.Object as VSProject;
			if (VSProj == null)
			{
				return;
			}
			References ProjRefs = VSProj.References;
			Reference Ref;

            foreach (string s in Names)
            {
                try
                {
                    // Each reference is tried on its own, so one failure shows a warning and the
                    // rest are still added.
                    Ref = ProjRefs.Add(s);
                    // Not copied to the output folder.
                    Ref.CopyLocal = false;                
                }
                catch (Exception e)
                {
                    // For some reason, we couldn't add the reference.
                    // Let them know and hope they can fix it for us.
                    System.Windows.Forms.MessageBox.Show(
						GenericWizard.OwnerWnd,
                        "Adding a reference to " + s + " failed. A reference will need to be added manually. Error message:\n\n" + e.Message,
                        "csUnit Wizard",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            SetReferencesNodeExpanded(EOMProject, Expanded);
		}

		/// <summary>
		/// Add the source code files from the Wizards Template folder to the destination
		/// </summary>
		/// <param name="TargetProject">the owner project</param>
		/// <param name="ConfigPath">where the Wizard configuration and source templates are stored</param>
		/// <param name="SourceFiles">collection of configuration information for files in template folder</param>
		/// <param name="Parameters">source files are 'complete' before being copied to new projects</param>
		/// <returns>wizardResult.wizardResultSuccess</returns>
		public static wizardResult AddSourceFilesToProject(Project TargetProject, 
            string ConfigPath, 
            FileConfig[] SourceFiles, 
			ParameterDictionary Parameters)
		{
			string SourceText;
			string DestPath;
			bool Added;
            ProjectItem NewEOMItem;

            foreach (FileConfig config in SourceFiles)
            {
                // The target name may itself hold placeholders, so the path is populated as well.
                DestPath = Parameters["LOCAL_DIRECTORY"] + @"\" + config.TargetName;
                DestPath = PopulateTemplate(DestPath, Parameters);

                if (config.CopyOnly)
                {
                    // Throws if the destination exists, unlike the text path, which reports the
                    // error in a message box.
                    File.Copy(ConfigPath + config.TemplateName, DestPath);
                    Added = true;
                }
                else
                {
                    SourceText = ReadTemplate(ConfigPath + config.TemplateName);
                    SourceText = PopulateTemplate(SourceText, Parameters);
                    // A failed read gives an empty string, which is still written out as an empty
                    // file.
                    Added = WriteSource(SourceText, DestPath);
                }

                if (Added == true)
                {
                    // Added only if the file was written; a failed write skips the item without
                    // failing the wizard.
                    NewEOMItem = TargetProject.ProjectItems.AddFromFile(DestPath);

                    if ( config.Type.Length > 0)
                    {                    
                        NewEOMItem.Properties.Item("SubType").Value = config.Type;
                    }

                }
            }
            // Always success; per-file failures are shown to the user, not returned.
            return wizardResult.wizardResultSuccess;
		}
		
		/// <summary>
		/// Replaces each "[!output KEY]" with its value, e.g. "[!output SAFE_PROJECT_NAME]" becomes
		/// the sanitized name; the order of replacement follows dictionary enumeration.
		/// </summary>
		public static string PopulateTemplate(string Template, ParameterDictionary Parameters) 
		{
            foreach (DictionaryEntry entry in Parameters)
			{
                Template = Template.Replace("[!output "+ (string)entry.Key + "]", (string)entry.Value);
            }
            return Template;
		}

		/// <summary>
		/// Utility function used to read a template file into a string.
		/// </summary>
		private static string ReadTemplate(string TemplatePath)
		{
			FileStream SourceStreamHandle = null;
			StreamReader SourceReader = null;
			string Result = "";
			try
			{
				// FileShare.ReadWrite lets the template be read while another process has it open.
				SourceStreamHandle = new FileStream(TemplatePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				SourceReader = new StreamReader(SourceStreamHandle);
				// On failure Result stays empty and a message box is shown.
				Result = SourceReader.ReadToEnd();				
			}
			catch(Exception E)
			{
				System.Windows.Forms.MessageBox.Show(
					GenericWizard.OwnerWnd,
					"A source template file could not be loaded. Error message:\n\n" + E.Message,
					"csUnit Wizard",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
			finally
			{
				if (SourceReader != null)
				{
					SourceReader.Close();
					SourceReader = null;
				}
				if (SourceStreamHandle != null)
				{
					SourceStreamHandle.Close();
					SourceStreamHandle = null;
				}
			}
			return Result;
		}

		/// <summary>
		/// Utility function to write a text file from a string.
		/// </summary>
		private static bool WriteSource(string FileContents, string TargetFilePath)
		{
			FileStream TargetStreamHandle = null;
			StreamWriter TargetWriter = null;
			bool Result = false;
			try
			{
				// CreateNew never overwrites; an existing file makes this fail and returns false.
				TargetStreamHandle = new FileStream(TargetFilePath, FileMode.CreateNew, FileAccess.Write);
				TargetWriter = new StreamWriter(TargetStreamHandle);
				TargetWriter.Write(FileContents);
				// Set before the writer is closed, so a failure while flushing on close is not
				// caught here.
				Result = true;
			}
			catch(Exception E)
			{
				System.Windows.Forms.MessageBox.Show(
					GenericWizard.OwnerWnd,
					"A source file could not be written. Error message:\n\n" + E.Message,
					"csUnit Wizard",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
			finally
			{
				if (TargetWriter != null)
				{
					TargetWriter.Close();
					TargetWriter = null;
				}
				if (TargetStreamHandle != null)
				{
					TargetStreamHandle.Close();
					TargetStreamHandle = null;
				}
			}
			return Result;
		}

        private static bool IsReferencesNodeExpanded(Project ProjectToTest)
        {
            bool expanded = false;

            UIHierarchyItems referencesNode = GetUIReferencesNode(ProjectToTest);

            if (referencesNode != null && referencesNode.Expanded)
            {
                expanded = true;
            }

            return expanded;
        }

        private static void SetReferencesNodeExpanded(Project ProjectToChange, bool Expanded)
        {
            UIHierarchyItems referencesNode = GetUIReferencesNode(ProjectToChange);

            if (referencesNode != null)
            {
                referencesNode.Expanded = Expanded;
            }
        }

        /// <summary>
        /// returns a UIHierarchyItems item for the references node of the given project, or null
        /// if the references node could not be found
        /// </summary>
        /// <param name="ProjectToTest">the parent of the desired node</param>
        private static UIHierarchyItems GetUIReferencesNode(Project ProjectToTest)
        {
            // Builds the Solution Explorer path by prefixing each enclosing project name, e.g.
            // "Folder\Proj\References".
            string name = ProjectToTest.Name + @"\References";
            Project proj;

            for (proj = GetParent(ProjectToTest) as Project; null != proj; proj = GetParent(proj) as Project)
            {
                name = proj.Name + @"\" + name;

            }

            string SolutionName = GenericWizard.VisualStudio.Solution.Properties.Item("Name").Value.ToString();
            UIHierarchy SolutionExplorer = (UIHierarchy)GenericWizard.VisualStudio.Windows.Item(EnvDTE.Constants.vsWindowKindSolutionExplorer).Object;
            UIHierarchyItems items = null;

            try
            {
                // GetItem throws when the path is not found; that is mapped to null so callers
                // skip the node.
                items = SolutionExplorer.GetItem(SolutionName + @"\" + name).UIHierarchyItems;
            }
            catch(Exception)
            {
                items = null;
            }
            return items;
        }

        /// <summary>
        /// Returns the enclosing project for a nested project, or null at the top level.
        /// </summary>
        private static object GetParent(Project ObjToFindParentOf)
        {
            object parent = ObjToFindParentOf.Collection.Parent;

            if (parent is Project)
            {
                if (null != ObjToFindParentOf.ParentProjectItem)
                {
                    parent = ObjToFindParentOf.ParentProjectItem.Collection.Parent;
                }
                else
                {
                    // A project whose collection parent is a project but has no parent item counts
                    // as top level.
                    parent = null;
                }
            }

            return parent;
        }
	}
}
