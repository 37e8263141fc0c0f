using UnityEngine;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

/// <summary>
/// Encrypts the server traffic and the stored coins: Rijndael with a 256-bit block and key, CBC,
/// as base64 text. The server uses the same key and IV.
/// </summary>
public class EncDec : MonoBehaviour
{
    public static EncDec refrence;

    public string key;
    public string iv;

    void Awake()
    {
        if (refrence != null && refrence != this)
        {
            Destroy(refrence.gameObject);
        }
        refrence = this;
        DontDestroyOnLoad(gameObject);
    }

    public string EncryptRJ256(string plainText)
    {
        return System.Convert.ToBase64String(Run(true, System.Text.Encoding.UTF8.GetBytes(plainText)));
    }

    public string DecryptRJ256(string cipherText)
    {
        return System.Text.Encoding.UTF8.GetString(Run(false, System.Convert.FromBase64String(cipherText)));
    }

    byte[] Run(bool encrypt, byte[] input)
    {
        PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new Pkcs7Padding());
        cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(System.Text.Encoding.UTF8.GetBytes(key)), System.Text.Encoding.UTF8.GetBytes(iv)));
        return cipher.DoFinal(input);
    }
}
