/*
 * Encrypts a fixed sample string on startup and logs the result in upper case. It uses Rijndael in
 * ECB mode with PKCS7 padding, keyed by the UTF-8 bytes of privateKey and Base64-encoded; the
 * private Decrypt reverses the same steps.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class DataJiaMi : MonoBehaviour
{
    public double Random;

    public void Start()
    {
        // Upper-casing changes Base64 letters, so the logged text no longer round-trips through
        // Decrypt.
        Debug.Log(Encrypt("hhohojojojo").ToUpper());
    }

    public void Update()
    {
    }

    private static string Encrypt(string toE)
    {
        byte[] _key = Encoding.UTF8.GetBytes(privateKey);
        RijndaelManaged rDel = new RijndaelManaged();
        // Setting Key throws unless the UTF-8 byte length of privateKey is 16, 24 or 32.
        rDel.Key = _key;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform ict = rDel.CreateEncryptor();
        byte[] inputByteArray = Encoding.UTF8.GetBytes(toE);
        byte[] returnByteArray = ict.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
        return Convert.ToBase64String(returnByteArray, 0, returnByteArray.Length);
    }

    //解密
    private static string Decrypt(string toD)
    {
        byte[] _key = Encoding.UTF8.GetBytes(privateKey);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = _key;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform ict = rDel.CreateDecryptor();
        byte[] inputByteArray = Convert.FromBase64String(toD);
        byte[] returnByteArray = ict.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
        return Encoding.UTF8.GetString(returnByteArray);
    }

    public static string privateKey = "YOUR_PRIVATE_KEY";
}
