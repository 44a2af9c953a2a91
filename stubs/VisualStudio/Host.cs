// Stand-in for Visual Studio: its main window and the automation objects that the wizard calls,
// with an open solution. It is not Visual Studio; it does the host's part for this wizard only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.VisualStudio.VCProjectEngine;
using VSLangProj;

namespace VisualStudio
{
	/// <summary>
	/// The host as the wizard sees it. Each change the wizard makes is printed to the log.
	/// </summary>
	public class Host
	{
		public readonly Form MainWindow = new Form();
		public readonly HostObject Dte;
		private readonly HostObject _solutionName;
		/// <summary>
		/// Solution Explorer's items by their path, e.g. "Solution1\Proj\References".
		/// </summary>
		private readonly Dictionary<string, HostObject> _explorerItems = new Dictionary<string, HostObject>(StringComparer.OrdinalIgnoreCase);
		private readonly TextWriter _log;

		/// <summary>
		/// Opens the host with the solution SolutionName open in it.
		/// </summary>
		public Host(TextWriter Log, string SolutionName)
		{
			_log = Log;
			MainWindow.Text = "Visual Studio";
			Dte = New("DTE", typeof(_DTE));
			Dte.Values["SuppressUI"] = false;
			Dte.Methods["GetObject"] = A => Named(A[0], "VCLanguageManager", new CppLanguageManager());

			HostObject Solution = New("Solution", typeof(Solution));
			_solutionName = New("Solution", typeof(Property));
			_solutionName.Values["Value"] = SolutionName;
			HostObject Properties = New("Solution properties", typeof(Properties));
			Properties.Methods["Item"] = A => Named(A[0], "Name", _solutionName.Proxy);
			Solution.Values["Properties"] = Properties.Proxy;
			Solution.Methods["Close"] = A => Print("Solution closed, save: " + A[0]);
			Solution.Methods["Create"] = A => CreateSolution((string)A[0], (string)A[1]);
			Solution.Methods["AddFromTemplate"] = A => AddFromTemplate((string)A[0], (string)A[1], (string)A[2]);
			Dte.Values["Solution"] = Solution.Proxy;

			HostObject Explorer = New("Solution Explorer", typeof(UIHierarchy));
			Explorer.Methods["GetItem"] = A => GetExplorerItem((string)A[0]);
			HostObject ExplorerWindow = New("Solution Explorer window", typeof(Window));
			ExplorerWindow.Values["Object"] = Explorer.Proxy;
			HostObject Windows = New("Windows", typeof(Windows));
			Windows.Methods["Item"] = A => Named(A[0], EnvDTE.Constants.vsWindowKindSolutionExplorer, ExplorerWindow.Proxy);
			Dte.Values["Windows"] = Windows.Proxy;
		}

		/// <summary>
		/// Calls the wizard as the New Project dialog does, with the host's objects and main window.
		/// </summary>
		public wizardResult Run(IDTWizard Wizard, string WizardType, string ProjectName, string ProjectFolder, bool Exclusive, string SolutionName, object[] CustomParams)
		{
			object[] ContextParams = new object[] { WizardType, ProjectName, ProjectFolder, AppDomain.CurrentDomain.BaseDirectory, Exclusive, SolutionName, false };
			wizardResult Result = wizardResult.wizardResultCancel;
			Wizard.Execute(Dte.Proxy, MainWindow.Handle, ref ContextParams, ref CustomParams, ref Result);
			return Result;
		}

		private HostObject New(string Label, Type Type)
		{
			return new HostObject(_log, Label, Type);
		}

		private object Print(string Change)
		{
			_log.WriteLine(Change);
			return null;
		}

		/// <summary>
		/// Gives Value for the index Name; any other index is an error, as in the IDE.
		/// </summary>
		private static object Named(object Index, string Name, object Value)
		{
			if (!Name.Equals(Index))
			{
				throw new ArgumentException("No item " + Index + ".");
			}
			return Value;
		}

		private object CreateSolution(string Folder, string Name)
		{
			_solutionName.Values["Value"] = Name;
			return Print("Solution " + Name + " created in " + Folder);
		}

		private object GetExplorerItem(string Path)
		{
			if (!_explorerItems.ContainsKey(Path))
			{
				throw new ArgumentException("Solution Explorer has no item " + Path + ".");
			}
			return _explorerItems[Path].Proxy;
		}

		/// <summary>
		/// Copies the template into Destination as the project's file, named after the project with
		/// the template's extension, and adds that project to the solution.
		/// </summary>
		private object AddFromTemplate(string Template, string Destination, string Name)
		{
			string ProjectFile = System.IO.Path.Combine(Destination, Name + System.IO.Path.GetExtension(Template));
			Directory.CreateDirectory(Destination);
			File.Copy(Template, ProjectFile);
			Print("Project " + Name + " added: " + ProjectFile);

			HostObject Project = New("Project " + Name, typeof(Project));
			Project.Values["Name"] = Name;
			HostObject Projects = New("Projects", typeof(Projects));
			Projects.Values["Parent"] = Dte.Proxy;
			Project.Values["Collection"] = Projects.Proxy;
			HostObject Items = New("Project items", typeof(ProjectItems));
			Project.Values["ProjectItems"] = Items.Proxy;

			if (System.IO.Path.GetExtension(Template).ToLower() == ".vcproj")
			{
				// A C++ project: its Object is a VCProject whose Files are the items added to it.
				Dictionary<string, object> VCFiles = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
				Items.Methods["AddFromFile"] = A => AddFromFile((string)A[0], VCFiles);
				HostObject Files = New("Files", typeof(IVCCollection));
				Files.Methods["Item"] = A => VCFiles.ContainsKey((string)A[0]) ? VCFiles[(string)A[0]] : null;
				HostObject CppProject = New("Project " + Name, typeof(VCProject));
				CppProject.Values["Files"] = Files.Proxy;
				Project.Values["Object"] = CppProject.Proxy;
				return Project.Proxy;
			}

			Items.Methods["AddFromFile"] = A => AddFromFile((string)A[0], null);
			HostObject References = New("References", typeof(References));
			HostObject ReferencesNode = New("References node", typeof(UIHierarchyItems));
			ReferencesNode.Values["Expanded"] = false;
			HostObject ReferencesItem = New("References", typeof(UIHierarchyItem));
			ReferencesItem.Values["UIHierarchyItems"] = ReferencesNode.Proxy;
			_explorerItems[_solutionName.Values["Value"] + @"\" + Name + @"\References"] = ReferencesItem;
			References.Methods["Add"] = A => AddReference((string)A[0], ReferencesNode);
			HostObject ManagedProject = New("Project " + Name, typeof(VSProject));
			ManagedProject.Values["References"] = References.Proxy;
			Project.Values["Object"] = ManagedProject.Proxy;
			return Project.Proxy;
		}

		/// <summary>
		/// Adds the reference; like the IDE, this expands the project's References node.
		/// </summary>
		private object AddReference(string Name, HostObject ReferencesNode)
		{
			Print("Reference " + Name + " added");
			ReferencesNode.Set("Expanded", true);
			return New("Reference " + Name, typeof(Reference)).Proxy;
		}

		/// <summary>
		/// Takes an existing file into the project; a missing file is an error, as in the IDE. A C++
		/// project also gets the file's VCFile in VCFiles.
		/// </summary>
		private object AddFromFile(string FileName, Dictionary<string, object> VCFiles)
		{
			if (!File.Exists(FileName))
			{
				throw new FileNotFoundException("No file " + FileName + ".", FileName);
			}
			string ShortName = FileName.Substring(FileName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
			Print("Item " + ShortName + " added: " + FileName);
			HostObject SubType = New("Item " + ShortName + " SubType", typeof(Property));
			HostObject Properties = New("Item properties", typeof(Properties));
			Properties.Methods["Item"] = A => Named(A[0], "SubType", SubType.Proxy);
			HostObject Item = New("Item " + ShortName, typeof(ProjectItem));
			Item.Values["Properties"] = Properties.Proxy;
			if (VCFiles != null)
			{
				VCFiles[ShortName] = NewVCFile(ShortName);
			}
			return Item.Proxy;
		}

		/// <summary>
		/// A C++ file with a Debug and a Release configuration, each with its compiler tool.
		/// </summary>
		private object NewVCFile(string ShortName)
		{
			Dictionary<string, object> ByName = new Dictionary<string, object>();
			foreach (string Name in new string[] { "Debug", "Release" })
			{
				HostObject Tool = New(ShortName + " " + Name + " compiler", typeof(VCCLCompilerTool));
				HostObject FileConfiguration = New(ShortName + " " + Name, typeof(VCFileConfiguration));
				FileConfiguration.Values["Tool"] = Tool.Proxy;
				ByName[Name] = FileConfiguration.Proxy;
			}
			HostObject Configurations = New(ShortName + " configurations", typeof(IVCCollection));
			Configurations.Methods["Item"] = A => ByName[(string)A[0]];
			HostObject CppFile = New(ShortName, typeof(VCFile));
			CppFile.Values["FileConfigurations"] = Configurations.Proxy;
			return CppFile.Proxy;
		}
	}
}
