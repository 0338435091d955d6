using System.Security.Cryptography;
using System.Text;

public class MD5Encoder {

	/// <summary>
	/// A new unique id as an MD5 hex string.
	/// </summary>
	public static string GenerateUniqueID()
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(System.Guid.NewGuid().ToString()));
		StringBuilder result = new StringBuilder();
		foreach (byte b in hash)
			result.Append(b.ToString("x2"));
		return result.ToString();
	}
}
