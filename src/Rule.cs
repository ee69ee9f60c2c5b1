using System;
using System.Linq;

namespace MailManAddin
{
	/// <summary>
	/// A rule that asks before a mail goes to one of its domains or holds one of its keywords.
	/// Matches are joined with ", ", and a blank entry never matches.
	/// </summary>
	public class Rule
	{
		#region Public Members

		public string Name { get; set; } = string.Empty;
		public string[] Domains { get; set; } = new string[0];
		public string[] Keywords { get; set; } = new string[0];

		/// <summary>
		/// The rule's domains that are among the space-separated recipient domains, ignoring case.
		/// </summary>
		public string MatchDomain(string addressDomains)
		{
			string[] rgsDomains = addressDomains.Split(' ');
			return string.Join(", ", Domains.Where(domain => domain.Trim().Length > 0
				&& rgsDomains.Contains(domain, StringComparer.OrdinalIgnoreCase)));
		}

		/// <summary>
		/// The rule's keywords that occur in the text, ignoring case.
		/// </summary>
		public string MatchKeyword(string text)
		{
			return string.Join(", ", Keywords.Where(keyword => keyword.Trim().Length > 0
				&& text.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0));
		}

		#endregion
	}
}
