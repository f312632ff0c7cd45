using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class DataEncryptor : MonoBehaviour {

	public static string Encrypt (string toEncrypt) {
		try{
			byte[] keyArray = UTF8Encoding.UTF8.GetBytes ("REPLACE_WITH_32_BYTE_AES_KEY_000"); // 256-AES key
			byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes (toEncrypt);
			RijndaelManaged rDel = new RijndaelManaged ();
			rDel.Key = keyArray;
			rDel.Mode = CipherMode.ECB; //CBC, CFC, CTS, ECB (NOT RECOMMENDED, OFB, CBC
			rDel.Padding = PaddingMode.PKCS7; // better lang support also available PKCS7, Zeros
			ICryptoTransform cTransform = rDel.CreateEncryptor ();
			byte[] resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);
			return Convert.ToBase64String (resultArray, 0, resultArray.Length);
		}
		catch (FormatException f) 
		{
			return toEncrypt;
		}
	}
	public static string Decrypt (string toDecrypt) {
		try{
			byte[] keyArray = UTF8Encoding.UTF8.GetBytes ("REPLACE_WITH_32_BYTE_AES_KEY_000"); // 256-AES key
			byte[] toDecryptArray = Convert.FromBase64String (toDecrypt);
			RijndaelManaged rDel = new RijndaelManaged ();
			rDel.Key = keyArray;
			rDel.Mode = CipherMode.ECB; //CBC, CFC, CTS, ECB (NOT RECOMMENDED, OFB, CBC
			rDel.Padding = PaddingMode.PKCS7; // better lang support also available PKCS7, Zeros
			ICryptoTransform cTransform = rDel.CreateDecryptor ();
			byte[] resultArray = cTransform.TransformFinalBlock (toDecryptArray, 0, toDecryptArray.Length);
			return UTF8Encoding.UTF8.GetString (resultArray);
		}
		catch(FormatException e)
		{
			MonoBehaviour.print(e.Data);
			return toDecrypt;
		}
	}
}
