namespace csUnit.Interfaces
{
	/// <summary>
	/// Implemented by a wizard that performs some common actions and delegates off to other
	/// code depending on language type (setup by configuration)
	/// </summary>
	internal interface IWizard
	{
		/// <summary>
		/// Perform all tasks necessary for this wizard type and call back to the
		/// Language interface when an unknown language specific action needs to be taken
		/// </summary>
		/// <param name="ContextParams">Standard scripting host parameters</param>
		/// <param name="CustomParams">Standard scripting host custom parameters</param>
		/// <param name="Language">Configuration information for the selected language from Wizard.config</param>
		/// <param name="ConfigPath">Location on user's system of Wizard.config</param>
		/// <returns>Success or failure?</returns>
		EnvDTE.wizardResult Execute(object[] ContextParams,
			object[] CustomParams,
			csUnit.DefEnvIntegration.LanguageHelper Language,
			string ConfigPath);
	}
}
