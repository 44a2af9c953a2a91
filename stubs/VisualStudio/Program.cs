// Stand-in for Visual Studio: runs a .vsz as the New Project dialog does. There is no COM
// registry here, so the wizard class is found by its ProgId attribute in this program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using EnvDTE;

namespace VisualStudio
{
	public class Program
	{
		private const string Usage = "Usage: VisualStudio.exe <file.vsz> <project name> <location> [--exclusive [solution name]] [--add-item | --add-sub-project]";

		public static int Main(string[] Args)
		{
			if (Args.Length < 3)
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
			string ProjectName = Args[1];
			string ProjectFolder = Path.Combine(Path.GetFullPath(Args[2]), ProjectName);
			string WizardType = EnvDTE.Constants.vsWizardNewProject;
			bool Exclusive = false;
			string SolutionName = "";
			for (int i = 3; i < Args.Length; i++)
			{
				if (Args[i] == "--exclusive")
				{
					Exclusive = true;
					if (i + 1 < Args.Length && !Args[i + 1].StartsWith("--"))
					{
						SolutionName = Args[++i];
					}
				}
				else if (Args[i] == "--add-item")
				{
					WizardType = EnvDTE.Constants.vsWizardAddItem;
				}
				else if (Args[i] == "--add-sub-project")
				{
					WizardType = EnvDTE.Constants.vsWizardAddSubProject;
				}
				else
				{
					Console.Error.WriteLine(Usage);
					return 2;
				}
			}

			// A .vsz: "VSWIZARD 7.0", "Wizard=<ProgId>", then a Param="..." line per custom parameter.
			string[] Lines = File.ReadAllLines(Args[0]);
			string ProgId = null;
			List<object> CustomParams = new List<object>();
			if (Lines.Length == 0 || !Lines[0].Trim().StartsWith("VSWIZARD"))
			{
				Console.Error.WriteLine(Args[0] + " is not a .vsz file.");
				return 2;
			}
			foreach (string Line in Lines)
			{
				string[] Pair = Line.Split(new char[] { '=' }, 2);
				if (Pair.Length == 2 && Pair[0].Trim() == "Wizard")
				{
					ProgId = Pair[1].Trim();
				}
				else if (Pair.Length == 2 && Pair[0].Trim() == "Param")
				{
					CustomParams.Add(Pair[1].Trim().Trim('"'));
				}
			}

			IDTWizard Wizard = CreateWizard(ProgId);
			if (Wizard == null)
			{
				Console.Error.WriteLine("No wizard has the ProgId " + ProgId + ".");
				return 2;
			}
			Host VisualStudio = new Host(Console.Out, "Solution1");
			wizardResult Result = VisualStudio.Run(Wizard, WizardType, ProjectName, ProjectFolder, Exclusive, SolutionName, CustomParams.ToArray());
			Console.WriteLine(Result);
			return Result == wizardResult.wizardResultSuccess ? 0 : 1;
		}

		/// <summary>
		/// Creates the class whose ProgId attribute is ProgId, from the assemblies in this folder.
		/// </summary>
		private static IDTWizard CreateWizard(string ProgId)
		{
			foreach (string File in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
			{
				foreach (Type Candidate in Assembly.LoadFrom(File).GetExportedTypes())
				{
					ProgIdAttribute Attribute = (ProgIdAttribute)System.Attribute.GetCustomAttribute(Candidate, typeof(ProgIdAttribute));
					if (Attribute != null && Attribute.Value == ProgId)
					{
						return (IDTWizard)Activator.CreateInstance(Candidate);
					}
				}
			}
			return null;
		}
	}
}
