using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using Xunit;
using csUnit.DefEnvIntegration;
using VisualStudio;

namespace csUnitVSWizard.Tests
{
	/// <summary>
	/// Each job through GenericWizard.Execute, with the stand-in host's objects and main window and
	/// the shipped Wizard.config.
	/// </summary>
	public class WizardJobTests
	{
		private readonly StringWriter Log = new StringWriter();
		private readonly string Location = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		private string Message;

		/// <summary>
		/// Runs the wizard for a new project named Name under Location; a message box that it shows
		/// is closed and its text (Mono's MessageBoxForm keeps it in msgbox_text) kept.
		/// </summary>
		private wizardResult Run(string Name, object Param, string WizardType = EnvDTE.Constants.vsWizardNewProject, string SolutionName = null)
		{
			Timer CloseMessageBox = new Timer();
			CloseMessageBox.Tick += delegate
			{
				foreach (Form Open in Application.OpenForms)
				{
					if (Open.Text == "csUnit Wizard")
					{
						Message = (string)Open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Open);
						Open.Close();
						return;
					}
				}
			};
			CloseMessageBox.Start();
			Host VisualStudio = new Host(Log, "Solution1");
			wizardResult Result = VisualStudio.Run(new GenericWizard(), WizardType, Name, Path.Combine(Location, Name),
				SolutionName != null, SolutionName ?? "", new object[] { Param });
			CloseMessageBox.Stop();
			return Result;
		}

		[Fact]
		public void NewCSharpProject()
		{
			Assert.Equal(wizardResult.wizardResultSuccess, Run("My Test-1", "LANGUAGE=CSharp"));
			Assert.Null(Message);

			string Folder = Path.Combine(Location, "My Test-1");
			Assert.True(File.Exists(Path.Combine(Folder, "MyTest1.csproj")));
			string Fixture = File.ReadAllText(Path.Combine(Folder, "TestFixture.cs"));
			Assert.Contains("namespace MyTest1", Fixture);
			Assert.DoesNotContain("[!output", Fixture);
			string Changes = Log.ToString();
			Assert.Contains("Item TestFixture.cs SubType: Value = Code", Changes);
			Assert.Contains("Reference System: CopyLocal = False", Changes);
			Assert.Contains("Reference csUnit: CopyLocal = False", Changes);
			// Adding the references expanded the node; the wizard puts it back as it was.
			Assert.True(Changes.LastIndexOf("References node: Expanded = False") > Changes.LastIndexOf("References node: Expanded = True"));
		}

		[Theory]
		[InlineData("LANGUAGE=VB", "1a-b", "TestFixture.vb", "Namespace _1a_b")]
		[InlineData("LANGUAGE=VJSharp", "2x", "TestFixture.jsl", "package My2x;")]
		public void NewProjectInOtherManagedLanguages(string Param, string Name, string FixtureName, string Expected)
		{
			Assert.Equal(wizardResult.wizardResultSuccess, Run(Name, Param));

			Assert.Contains(Expected, File.ReadAllText(Path.Combine(Location, Name, FixtureName)));
			Assert.Contains("Item " + FixtureName + " SubType: Value = Code", Log.ToString());
		}

		[Fact]
		public void NewCppProject()
		{
			CultureInfo Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Assert.Equal(wizardResult.wizardResultSuccess, Run("class", "LANGUAGE=VC"));
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = Culture;
			}

			string Folder = Path.Combine(Location, "class");
			string Changes = Log.ToString();
			Assert.Contains("Project class: RootNamespace = class1", Changes);
			Assert.Contains("namespace class1", File.ReadAllText(Path.Combine(Folder, "TestFixture.cpp")));
			Assert.Contains("StdAfx.cpp Debug compiler: UsePrecompiledHeader = pchCreateUsingSpecific", Changes);
			Assert.Contains("StdAfx.cpp Release compiler: UsePrecompiledHeader = pchCreateUsingSpecific", Changes);
			Assert.Equal(File.ReadAllBytes(new csUnit.Core.Configuration().WizardPath + "Templates/VC/StdAfx.h"), File.ReadAllBytes(Path.Combine(Folder, "StdAfx.h")));
			string Resources = File.ReadAllText(Path.Combine(Folder, "app.rc"));
			Assert.Contains("LANGUAGE 7, 1", Resources);
			Assert.Contains("#pragma code_page(1252)", Resources);
			Assert.DoesNotContain("Reference", Changes);
		}

		[Fact]
		public void ExclusiveProjectGetsANewSolution()
		{
			Assert.Equal(wizardResult.wizardResultSuccess, Run("Proj", "LANGUAGE=CSharp", SolutionName: "Suite"));

			string Changes = Log.ToString();
			Assert.Contains("Solution closed, save: True", Changes);
			Assert.Contains("Solution Suite created in " + Location + Path.DirectorySeparatorChar, Changes);
		}

		[Theory]
		[InlineData(EnvDTE.Constants.vsWizardAddItem, "LANGUAGE=CSharp", "Adding Project Items is not yet supported.")]
		[InlineData(EnvDTE.Constants.vsWizardAddSubProject, "LANGUAGE=CSharp", "Adding Sub Projects is not yet supported!")]
		[InlineData(EnvDTE.Constants.vsWizardNewProject, "NOLANGUAGE", "The language required has not been specified in the .vsz file.")]
		[InlineData(EnvDTE.Constants.vsWizardNewProject, "LANGUAGE=Cobol", "The requested language (COBOL) has not been configured in Wizard.config.")]
		public void WizardsOwnChecksEndInAMessageBoxAndFailure(string WizardType, string Param, string Expected)
		{
			Assert.Equal(wizardResult.wizardResultFailure, Run("Proj", Param, WizardType));

			Assert.Equal(Expected, Message);
			Assert.False(Directory.Exists(Location));
		}

		[Fact]
		public void AWizardThatThrowsGivesThePromptsBack()
		{
			Assert.Throws<InvalidCastException>(() => Run("Proj", 1));

			Assert.EndsWith("DTE: SuppressUI = False" + Environment.NewLine, Log.ToString());
		}
	}
}
