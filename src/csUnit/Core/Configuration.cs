using System.IO;
using System.Reflection;

namespace csUnit.Core
{
	/// <summary>
	/// Where the wizard finds Wizard.config and its templates.
	/// </summary>
	public class Configuration
	{
		/// <summary>
		/// The folder the wizard assembly was loaded from, ending in a directory separator since
		/// the paths below it are joined by plain concatenation.
		/// </summary>
		public string WizardPath
		{
			get
			{
				return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
			}
		}
	}
}
