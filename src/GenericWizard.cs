/*
 * COM entry point that Visual Studio calls to run the wizard. Execute stores the IDE object and
 * the owner window in static fields, which other classes read through VisualStudio and OwnerWnd.
 * It then loads Wizard.config from the configured folder and picks an IWizard from the context's
 * wizard kind. It also builds a LanguageHelper from the LANGUAGE= custom parameter and hands all
 * of these to the chosen wizard. Any failed step shows an error box and leaves the result as
 * failure.
 */
using System;
using EnvDTE;
using VSLangProj;

using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using csUnit.Interfaces;

namespace csUnit.DefEnvIntegration
{
	[GuidAttribute("1E409947-8D37-446a-AEE9-C1750D00363A"),ProgId("csUnitVSWizard.GenericWizard")]
	public class GenericWizard : IDTWizard
	{
        /// <summary>
        /// Static, so every instance shares it and the last Execute call sets it; it stays null
        /// until Execute runs.
        /// </summary>
        private static EnvDTE._DTE _visualStudio;
        private static System.Windows.Forms.IWin32Window _ownerWnd;
        private string _requestedWizardType;

        public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
        {
            _visualStudio = (EnvDTE._DTE)Application;
            _ownerWnd = new WinWrapper(hwndOwner);
            _requestedWizardType = (string)ContextParams[0];
            // Starts as failure and is overwritten only when a wizard and a language are both
            // found.
            retval = wizardResult.wizardResultFailure; 

            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            bool OldState = VisualStudio.SuppressUI;
            // IDE prompts are suppressed during generation; the old state is restored at the end,
            // also when the wizard throws.
            VisualStudio.SuppressUI = true;

            try
            {
                string ConfigPath = new csUnit.Core.Configuration().WizardPath;
                if(ConfigPath == string.Empty)
                {
                    ConfigPath = new csUnit.Core.Configuration().WizardPath;
                }

                // Null means loading failed and the error box was already shown.
                WizardConfig Config = LoadConfiguration(ConfigPath);
                if (Config != null)
                {
                    // Both lookups run before the null check, so an unsupported kind and an
                    // unconfigured language each show their own error box.
                    IWizard wizard = FindRequestedWizard(_requestedWizardType);
                    LanguageHelper language = FindRequestedLanguage(CustomParams, Config, ConfigPath);

                    if(wizard != null && language != null)
                    {
                        retval = wizard.Execute(ContextParams, CustomParams, language, ConfigPath);
                    }
                }
            }
            finally
            {
                // The finally block restores the prompt setting and the cursor even when the
                // wizard throws.
                VisualStudio.SuppressUI = OldState;
                System.Windows.Forms.Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Reads and parses the XML configuration file used to control this wizard.
        /// If the configuration is not readable, logs the error in a messagebox.
        /// </summary>
        private WizardConfig LoadConfiguration(string configPath)
        {
			WizardConfig returnVal = null;
			FileStream ConfigStreamHandle = null;
			try
			{
                string configFile = Path.Combine(configPath, "Wizard.config");

				// FileShare.ReadWrite lets the file be opened while another process has it open
				// for writing.
				ConfigStreamHandle = new FileStream(configFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				XmlSerializer SourceSerializer = new XmlSerializer(typeof(WizardConfig));
				// Malformed XML throws here as well and ends in the same error box with a null
				// result.
				returnVal = (WizardConfig)SourceSerializer.Deserialize(ConfigStreamHandle);
			}
			catch(Exception E)
			{
				System.Windows.Forms.MessageBox.Show(
					OwnerWnd,
					"The Wizard.config file could not be loaded. Error message:\n\n" + E.Message,
					"csUnit Wizard",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
			finally
			{
				if (ConfigStreamHandle != null)
				{
					ConfigStreamHandle.Close();
				}
			}

			return returnVal;
		}

        private IWizard FindRequestedWizard(string Type)
        {
            IWizard Result = null;

            string message = "The requested wizard type is not yet supported.";
		
            // The incoming kind is upper-cased before it is compared with the EnvDTE constants.
            // Only the new-project kind creates a wizard; the two other known kinds and any
            // unknown kind only choose the message text.
            switch(Type.ToUpper())
            {
                case EnvDTE.Constants.vsWizardAddItem:
                    message = "Adding Project Items is not yet supported.";
                    break;

                case EnvDTE.Constants.vsWizardAddSubProject:
                    message = "Adding Sub Projects is not yet supported!";
                    break;
			
                case EnvDTE.Constants.vsWizardNewProject:
                    Result = new ProjectWizard();
                    break;
            }

            if (Result == null)
            {
                System.Windows.Forms.MessageBox.Show(
					OwnerWnd,
					message,
					"csUnit Wizard",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
            }
		
            return Result;
        }

        private LanguageHelper FindRequestedLanguage(object[] CustomParams, WizardConfig Config, string ConfigPath)
        {
            LanguageHelper Result = null;
			
            string ArgString;
            string LanguageString = "";
			
            for(int i = 0; i < CustomParams.Length; i++)
            {
                // Each custom parameter is cast to string and upper-cased, so "Language= CSharp"
                // becomes "LANGUAGE= CSHARP". After the prefix is cut and the rest trimmed, the
                // value is "CSHARP", which matches a configured Language of "CSharp".
                ArgString = (string)CustomParams[i];
                ArgString = ArgString.ToUpper() ;

                if (ArgString.StartsWith("LANGUAGE=")) 
                {
                    ArgString = ArgString.Substring("LANGUAGE=".Length) ;
                    LanguageString = ArgString.Trim();

                    for(int j = 0; j < Config.Language.Length; j++)
                    {
                        if (Config.Language[j].Language.ToUpper() == LanguageString)
                        {
                            Result = new LanguageHelper(Config.Language[j], ConfigPath);

                            // break out of the loops
                            j = Config.Language.Length;
                            // Setting both counters to their limits ends both loops, so the first
                            // matching entry wins.
                            i = CustomParams.Length;
                        }
                    }
                }
            }

            if (Result == null)
			{
				string Message;
				// A non-empty LanguageString means a LANGUAGE= entry was found but matched
				// nothing; the last such value is the one shown. Empty means no entry was found,
				// or its value was blank after trimming.
				if (LanguageString.Length > 0)
				{
					Message = "The requested language (" + LanguageString + ") has not been configured in Wizard.config.";
				}
				else
				{
					Message = "The language required has not been specified in the .vsz file.";
				}
	            System.Windows.Forms.MessageBox.Show(
					OwnerWnd,
					Message,
					"csUnit Wizard",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}

            return Result;
        }

        /// <summary>
        /// Read by the language support classes and helpers to reach the solution and other IDE
        /// objects.
        /// </summary>
        internal static EnvDTE._DTE VisualStudio
        {
            get
            {
                return _visualStudio;
            }
        }

		/// <summary>
		/// Used as the parent window of every error box the wizard shows.
		/// </summary>
		internal static System.Windows.Forms.IWin32Window OwnerWnd
        {
            get
            {
                return _ownerWnd;
            }
        }
    }
}
