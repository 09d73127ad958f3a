using System.Security.Cryptography;
using System.Text;

namespace OBNONO.Security
{
	/// <summary>
	/// The lowercase hex MD5 of a string's UTF-8 bytes.
	/// </summary>
	public static class MD5Hash
	{
		public static string GetMd5Hash(string input)
		{
			using(MD5 md5 = MD5.Create())
			{
				StringBuilder hex = new StringBuilder();
				foreach(byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
				{
					hex.Append(b.ToString("x2"));
				}
				return hex.ToString();
			}
		}
	}
}
