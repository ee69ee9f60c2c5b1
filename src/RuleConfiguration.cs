using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace MailManAddin
{
	/// <summary>
	/// Stores the rules in rules.xml beside the add-in's assembly, where the log is kept.
	/// </summary>
	public sealed class RuleConfiguration
	{
		private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(Rule[]));

		/// <summary>
		/// The stored rules; an empty list when none are stored.
		/// </summary>
		public static ArrayList Load()
		{
			if(!File.Exists(FileName))
				return new ArrayList();
			using(FileStream stream = File.OpenRead(FileName))
				return new ArrayList((Rule[])_serializer.Deserialize(stream));
		}

		public static void Save(ArrayList rules)
		{
			using(FileStream stream = File.Create(FileName))
				_serializer.Serialize(stream, rules.ToArray(typeof(Rule)));
		}

		private static string FileName
		{
			get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "rules.xml"); }
		}
	}
}
