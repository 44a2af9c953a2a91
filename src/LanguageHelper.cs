/*
 * Wraps one LanguageConfig entry. It passes its template data through and forwards name cleaning
 * and the populate hooks to a language support object. That object is found by reflection on first
 * use and cached, so a bad SupportClass fails at the first forwarded call, not in the constructor.
 */
using System;
using System.Reflection;

using EnvDTE;

using csUnit.DefEnvIntegration.LanguageSupport;

namespace csUnit.DefEnvIntegration
{
	/// <summary>
	/// Supporting functionality for the wizards that need to customize for different languages
	/// </summary>
	internal class LanguageHelper
	{
        /// <summary>
        /// Null until the Support property first resolves it.
        /// </summary>
        private ILanguageSupport _Support = null;
        private LanguageConfig _Config = null;
		private string _ConfigPath;

		public LanguageHelper(LanguageConfig Config, string ConfigPath)
		{
			_Config = Config;
			_ConfigPath = ConfigPath;
		}

        #region Properties
        private ILanguageSupport Support
        {
            get
            {
                // lazy loading
                if (_Support == null)
                {
                    object Instance = null;
                    // Scans every type in this assembly, stopping at the first one that implements
                    // an interface named ILanguageSupport and whose FullName equals SupportClass.
                    // An example match is
                    // "csUnit.DefEnvIntegration.LanguageSupport.VCSharpSupport".
                    Type[] WizardTypes = Assembly.GetExecutingAssembly().GetTypes();
                    foreach ( Type WizardType in WizardTypes)
                    {
                        // GetInterface matches by the interface's simple name.
                        Type TestInterface = WizardType.GetInterface("ILanguageSupport");
                        if (TestInterface != null)
                        {
                            // Equals is an ordinal, case-sensitive comparison.
                            if (WizardType.FullName.Equals(this._Config.SupportClass))
                            {
                                ConstructorInfo Constructor = WizardType.GetConstructor(new Type[0]);
                                // Requires a public parameterless constructor.
                                Instance = Constructor.Invoke(new object[0]);
                                break;
                            }
                        }
                    }
                    this._Support = (ILanguageSupport)Instance;

                    // _Support stays null on failure, so each later access rescans the assembly
                    // and throws again.
                    if (this._Support == null) {throw new TypeLoadException("The requested language support class (" + this._Config.SupportClass + ") could not be resolved.");}
                }
                return this._Support;
            }
        }
        #endregion

        /// <summary>
        /// Called with the user's project name; its result is then passed to CreateLegalNameSpace.
        /// </summary>
        public string EnsureLegalProjectName(string Name)
        {
            return this.Support.EnsureLegalProjectName(Name);
        }
   
        public string CreateLegalNameSpace(string ProjectName)
        {
            return this.Support.CreateLegalNameSpace(ProjectName);
        }

        public void PrePopulate(Project TargetProject, ParameterDictionary Parameters)
        {
            this.Support.PrePopulate(TargetProject, Parameters);
        }

        public void PostPopulate(Project TargetProject, ParameterDictionary Parameters)
        {
            this.Support.PostPopulate(TargetProject, Parameters);
        }

		public string ProjectTemplate
		{
		    get{return _Config.ProjectTemplate;}
		}

		/// <summary>
		/// The entries that AddSourceFilesToProject copies or fills in, in array order.
		/// </summary>
		public FileConfig[] SourceFiles
		{
			get {return _Config.SourceFiles;}
		}
	}
}
