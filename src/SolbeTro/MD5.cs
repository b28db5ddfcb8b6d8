/*
 * Hashes a string with MD5 over its UTF-16 little-endian bytes and returns 32 uppercase hex
 * characters; the same text hashed as UTF-8 would give a different result.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SolbeTro
{
/// <summary>
/// MD5加密
/// </summary>
public class MD5
{
    public static string Hash(string sText)
    {
        byte[] textBytes = System.Text.Encoding.Unicode.GetBytes(sText);
        HashAlgorithm hashAlgorithm = (HashAlgorithm)CryptoConfig.CreateFromName("MD5");
        byte[] bytes = hashAlgorithm.ComputeHash(textBytes);
        StringBuilder stringBuilder = new StringBuilder();
        foreach (byte b in bytes.ToArray())
            stringBuilder.AppendFormat("{0:X2}", b);
        return stringBuilder.ToString();
    }
}
}
