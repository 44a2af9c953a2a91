// Stand-in for Visual Studio: one of the host's automation objects, written for this project's
// wizard and doing only what it calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace VisualStudio
{
	/// <summary>
	/// An automation object seen through the interface it is created with. A property is read
	/// from Values and its change is printed; a method is the handler of that name in Methods.
	/// A member that neither holds throws, as the host would for what it does not offer.
	/// </summary>
	public class HostObject : RealProxy, IRemotingTypeInfo
	{
		public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
		public readonly Dictionary<string, Func<object[], object>> Methods = new Dictionary<string, Func<object[], object>>();
		private readonly string _label;
		private readonly Type _type;
		private readonly TextWriter _log;

		public HostObject(TextWriter Log, string Label, Type Type) : base(Type)
		{
			_log = Log;
			_label = Label;
			_type = Type;
		}

		/// <summary>
		/// What the wizard is handed.
		/// </summary>
		public object Proxy
		{
			get { return GetTransparentProxy(); }
		}

		/// <summary>
		/// Changes a property and prints the change.
		/// </summary>
		public void Set(string Name, object Value)
		{
			Values[Name] = Value;
			_log.WriteLine("{0}: {1} = {2}", _label, Name, Value);
		}

		public override IMessage Invoke(IMessage Message)
		{
			IMethodCallMessage Call = (IMethodCallMessage)Message;
			object[] Args = Call.Args;
			try
			{
				object Result = null;
				if (Methods.ContainsKey(Call.MethodName))
				{
					Result = Methods[Call.MethodName](Args);
				}
				else if (Call.MethodName.StartsWith("set_"))
				{
					Set(Call.MethodName.Substring(4), Args[0]);
				}
				else if (Call.MethodName.StartsWith("get_") && Values.ContainsKey(Call.MethodName.Substring(4)))
				{
					Result = Values[Call.MethodName.Substring(4)];
				}
				else
				{
					throw new NotImplementedException(_label + " has no " + Call.MethodName + ".");
				}
				return new ReturnMessage(Result, Args, Args.Length, Call.LogicalCallContext, Call);
			}
			catch (Exception E)
			{
				return new ReturnMessage(E, Call);
			}
		}

		#region Implementation of IRemotingTypeInfo

		public string TypeName
		{
			get { return _type.FullName; }
			set { }
		}

		public bool CanCastTo(Type FromType, object Obj)
		{
			return FromType.IsAssignableFrom(_type);
		}
		#endregion
	}
}
