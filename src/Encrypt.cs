using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save file's cipher: AES-CBC with a key derived from the key string; a random IV leads
/// the encrypted bytes.
/// </summary>
public class Encrypt
{
    static Aes _Create(string key)
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
        return aes;
    }

    public static byte[] encrypt(byte[] data, string key)
    {
        using (Aes aes = _Create(key))
        {
            aes.GenerateIV();
            byte[] body = aes.EncryptCbc(data, aes.IV);
            byte[] result = new byte[aes.IV.Length + body.Length];
            aes.IV.CopyTo(result, 0);
            body.CopyTo(result, aes.IV.Length);
            return result;
        }
    }

    public static byte[] decrypt(byte[] data, string key)
    {
        using (Aes aes = _Create(key))
        {
            byte[] iv = new byte[16];
            Array.Copy(data, iv, iv.Length);
            return aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
        }
    }
}
