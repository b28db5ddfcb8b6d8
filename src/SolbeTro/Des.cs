/*
 * Encrypts a string with DES in ECB mode and returns the ciphertext as uppercase hex, and Decrypt
 * reverses that by parsing hex pairs back into bytes and decrypting with the same key. Both
 * methods use the key's ASCII bytes as key and IV and Encoding.Default for the text, so a value
 * round-trips only with the same key and the same Encoding.Default.
 */
using System;
using System.Security.Cryptography;
using System.Linq;
using System.Text;
using System.IO;

namespace SolbeTro
{
/// <summary>
/// 数据加密
/// </summary>
public class Des
{
    /// <summary>
    /// DES加密
    /// </summary>
    /// <param name="pToEncrypt">需要加密的字符串</param>
    /// <param name="sKey">8位的字符串</param>
    /// <returns>加密后的字符串（16进制格式）</returns>
    public static string Encrypt(string pToEncrypt, string sKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);//把字符串放到byte数组中
        // DES takes an 8-byte key, so sKey must be 8 ASCII characters or the Key setter throws; in
        // ECB mode the IV set next has no effect on the output.
        des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);//建立加密对象的密钥和偏移量
        des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
        des.Mode = CipherMode.ECB;
        MemoryStream ms = new MemoryStream();//原始字符串放到内存中
        //使用内存流实例化加密流对象
        CryptoStream cs = new CryptoStream(
            ms,
            des.CreateEncryptor(),
            CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        // FlushFinalBlock pads and writes the last block, without which ms would miss the final
        // bytes; output is a multiple of 8 bytes, e.g. 5 input bytes give 8 bytes and 16 hex
        // characters.
        cs.FlushFinalBlock();
        StringBuilder sb = new StringBuilder();
        //转为16进制
        foreach (byte b in ms.ToArray())
        {
            sb.AppendFormat("{0:X2}", b);
        }
        return sb.ToString();
    }

    /// <summary>
    /// DES解密
    /// </summary>
    /// <param name="pToDecrypt">16进制格式的密文</param>
    /// <param name="sKey">8位的字符串</param>
    /// <returns>解密后的字符串</returns>
    public static string Decrypt(string pToDecrypt, string sKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        // Each pair of hex digits becomes one byte, so "0AFF" gives {0x0A, 0xFF}; a trailing odd
        // character is dropped by the integer division.
        byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
        for (int x = 0; x < pToDecrypt.Length / 2; x++)
        {
            int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
            inputByteArray[x] = (byte)i;
        }
        des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
        des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
        des.Mode = CipherMode.ECB;
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        cs.FlushFinalBlock();
        StringBuilder ret = new StringBuilder();
        // Decodes with Encoding.Default, matching the encoding Encrypt used for the plaintext.
        return System.Text.Encoding.Default.GetString(ms.ToArray());
    }
}
}
