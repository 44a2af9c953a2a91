using System;
using Xunit;
using csUnit.DefEnvIntegration;

namespace csUnitVSWizard.Tests
{
	/// <summary>
	/// The name rules of each language, reached as the wizard reaches them: through LanguageHelper
	/// and the SupportClass that Wizard.config names.
	/// </summary>
	public class LanguageRulesTests
	{
		private static LanguageHelper Language(string SupportClass)
		{
			LanguageConfig Config = new LanguageConfig();
			Config.SupportClass = "csUnit.DefEnvIntegration.LanguageSupport." + SupportClass;
			return new LanguageHelper(Config, "");
		}

		[Theory]
		[InlineData("VCSharpSupport", "My Test-1", "MyTest1")]
		[InlineData("VCSharpSupport", "1Test", "My1Test")]
		[InlineData("VCSharpSupport", "-", "My")]
		[InlineData("VB7Support", "1a-b", "_1a_b")]
		[InlineData("VB7Support", "", "My")]
		[InlineData("VJSharpSupport", "2x", "My2x")]
		[InlineData("VC7Support", "_9ab_1", "ab_1")]
		public void ProjectNameKeepsOnlyWhatTheLanguageAllows(string SupportClass, string Name, string Expected)
		{
			Assert.Equal(Expected, Language(SupportClass).EnsureLegalProjectName(Name));
		}

		[Fact]
		public void SupportClassThatNamesNoClassIsATypeLoadException()
		{
			Assert.Throws<TypeLoadException>(() => Language("NoSuchSupport").EnsureLegalProjectName("Name"));
		}
	}
}
