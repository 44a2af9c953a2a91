namespace csUnit.DefEnvIntegration.LanguageSupport
{
	internal interface ILanguageSupport
	{
		/// <summary>
		/// A language specific adjustment that needs to be performed on the name
		/// that wasn't resolved by EnsureLegalProjectName
		/// </summary>
		string CreateLegalNameSpace(string ProjectName);

		/// <summary>
		/// Processing before projects are added to the solution
		/// </summary>
		string EnsureLegalProjectName(string Name);

		/// <summary>
		/// Processing before source files are added and after source parameters have
		/// been populated
		/// </summary>
		void PrePopulate(EnvDTE.Project TargetProject, ParameterDictionary Parameters);

		/// <summary>
		/// Post processing after source files are added
		/// </summary>
		void PostPopulate(EnvDTE.Project TargetProject, ParameterDictionary Parameters);
	}
}
