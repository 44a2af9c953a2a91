/*
 * XML-serialisable classes that describe the wizard's Wizard.config file: a WizardConfig root
 * holds a Languages array of LanguageConfig entries, and each entry lists the template files
 * (FileConfig) to put into a new project. XmlSerializer fills these objects, and the wizard then
 * reads them through LanguageHelper and WizardHelper.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace csUnit.DefEnvIntegration
{
	/// <summary>
	/// Configuration information for a file in the Template Folder
	/// </summary>
    [ComVisible(false)]
	public class FileConfig
	{
        string _templateName;
        string _targetName;
        /// <summary>
        /// Defaults to empty, so a file entry without a Type attribute keeps "" and gets no SubType
        /// when it is added to the project.
        /// </summary>
        string _type = "";
        /// <summary>
        /// False means the template text has its [!output KEY] placeholders filled in before it is
        /// written; true copies the file byte for byte.
        /// </summary>
        bool _copyOnly = false;

        /// <summary>
        /// Appended to the wizard folder path by plain string concatenation, not Path.Combine.
        /// </summary>
        [XmlAttribute("TemplateName")] 
        public string TemplateName
        {
            get { return _templateName; }
            set { _templateName = value; }
        }

        /// <summary>
        /// Also passed through placeholder substitution, so the target file name may contain
        /// [!output KEY] markers.
        /// </summary>
        [XmlAttribute("TargetName")]
        public string TargetName
        {
            get { return _targetName; }
            set { _targetName = value; }
        }

        [XmlAttribute("Type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlAttribute("CopyOnly")]
        public bool CopyOnly
        {
            get { return _copyOnly; }
            set { _copyOnly = value; }
        }
    }
	
	/// <summary>
	/// Configuration information for a language
	/// </summary>
	public class LanguageConfig
	{
		/// <summary>
		/// Deserialised from a SourceFiles element whose children become FileConfig items.
		/// </summary>
		[XmlArray("SourceFiles")]
        public FileConfig[] SourceFiles;

        string _Language;
        string _ProjectExtension;
        string _SupportClass;
        string _ProjectTemplate;

        /// <summary>
        /// Matched case-insensitively against the LANGUAGE= value of the .vsz custom parameters.
        /// </summary>
        [XmlAttribute("Language"), ComVisible(false)]
        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }

        [XmlAttribute("ProjectExtension")]
        public string ProjectExtension
        {
            get { return _ProjectExtension; }
            set { _ProjectExtension = value; }
        }

        /// <summary>
        /// Must equal, case for case, the full type name of an ILanguageSupport class in this
        /// assembly.
        /// </summary>
        [XmlAttribute("SupportClass")]
        public string SupportClass
        {
            get { return _SupportClass; }
            set { _SupportClass = value; }
        }

        /// <summary>
        /// Appended directly to the wizard folder path and handed to Solution.AddFromTemplate.
        /// </summary>
        [XmlAttribute("ProjectTemplate")]
        public string ProjectTemplate
        {
            get { return _ProjectTemplate; }
            set { _ProjectTemplate = value; }
        }
    }
	
	/// <summary>
	/// Root class for configuration
	/// </summary>
    [XmlRoot("WizardConfig", Namespace="http:///www.csUnit.org")] 
    [ComVisible(false)]
	public class WizardConfig
	{
        /// <summary>
        /// Each Languages child becomes one LanguageConfig; the wizard picks the first one whose
        /// Language matches.
        /// </summary>
        [XmlArray("Languages")]
        public LanguageConfig[] Language;
    }
}
