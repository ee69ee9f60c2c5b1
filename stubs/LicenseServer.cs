// Stand-in for MailMan's licence check: how a key is judged belongs to the vendor and is not in
// these files, so this stand-in refuses every key.
namespace MailManAddin
{
	public static class LicenseServer
	{
		public static bool Validate(string userName, string licenseKey)
		{
			return false;
		}
	}
}
