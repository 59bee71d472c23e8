// Replacement for the community md5functions helper, written from its callers.
using System.Security.Cryptography;
using System.Text;

public static class md5functions
{
	/// <summary>
	/// The MD5 hash of the string's UTF-8 bytes, as lower-case hexadecimal.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hash;
		using (MD5 md5 = MD5.Create())
		{
			hash = md5.ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));
		}
		StringBuilder text = new StringBuilder(hash.Length * 2);
		foreach (byte b in hash)
		{
			text.Append(b.ToString("x2"));
		}
		return text.ToString();
	}
}
