/*
 * String-to-string store of template placeholder values. Add throws on a duplicate key, while the
 * indexer setter overwrites.
 */
using System;
using System.Collections;

namespace csUnit.DefEnvIntegration
{
	internal class ParameterDictionary : DictionaryBase
	{
		public string this[string Key]
		{
			// A missing key reads as null.
			get {return (string)Dictionary[Key];}
			set {Dictionary[Key] = value;}
		}

		public void Add(string Key, string Parameter)
		{
			this.Dictionary.Add(Key, Parameter);
		}

		public bool Contains(string Key)
		{
			return (this.Dictionary.Contains(Key));
		}

		public ICollection Keys
		{
			get {return (this.Dictionary.Keys);}
		}
	}
}
