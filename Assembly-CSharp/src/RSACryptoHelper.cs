/*
 * Encrypts UTF-8 strings and decrypts byte arrays with RSA and PKCS#1 padding, using a public key
 * loaded from a Unity text resource. Both ciphers are built together on first use of either method
 * and then kept in static fields. Failures are logged and return null instead of throwing.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;


using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities.Encoders;

public static class RSACryptoHelper
{
    //=========================================================

    #region 暗号化・復号化

    static AsymmetricKeyParameter _publicKey;
    /// <summary>
    /// Both ciphers are set up in the same call, so null here means neither exists yet.
    /// </summary>
    static Pkcs1Encoding _cipherToEncrypt = null;
    static Pkcs1Encoding _cipherToDecrypt = null;

    public static byte[] Encrypt(string input)
    {
        byte[] byte_input = null, byte_encrypted = null;
        if (input == null)
            return null;

        try
        {
            if (_cipherToEncrypt == null)
            {
                GenerateRSA();
            }

            byte_input = Encoding.UTF8.GetBytes(input);
            // The whole input is processed as one RSA block, so text longer than the key's block
            // limit throws, is logged, and yields null.
            byte_encrypted = _cipherToEncrypt.ProcessBlock(byte_input, 0, byte_input.Length);
        }
        catch (Exception e)
        {
            Utility.Log(e);
        }

        return byte_encrypted;
    }

    public static byte[] Decrypt(byte[] input)
    {
        byte[] byte_decrypted = null;
        if (input == null)
            return null;

        try
        {
            if (_cipherToDecrypt == null)
            {
                GenerateRSA();
            }
            byte_decrypted = _cipherToDecrypt.ProcessBlock(input, 0, input.Length);
        }
        catch (Exception e)
        {
            Utility.Log(e);
        }

        return byte_decrypted;
    }

    static void GenerateRSA()
    {
        var pem = Resources.Load<TextAsset>("RSA_PublicKey");
        // The resource text goes straight to the base64 decoder, so it must hold only the encoded
        // public key data.
        _publicKey = PublicKeyFactory.CreateKey(Base64.Decode(pem.text));
        _cipherToEncrypt = new Pkcs1Encoding(new RsaEngine());
        _cipherToEncrypt.Init(true, _publicKey);
        _cipherToDecrypt = new Pkcs1Encoding(new RsaEngine());
        // Decryption uses the same public key, so it recovers data produced with the matching
        // private key.
        _cipherToDecrypt.Init(false, _publicKey);
    }

    #endregion 暗号化・復号化
}
