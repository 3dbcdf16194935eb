using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Ralratix.AcctAddIn
{
    class EnDecode
    {
        //For Account ID/PW. These are not to protect Open Source, but just to make pw unseeable to user.
        //I have no plan to use AES or RSA
        public static string DESEncode(string encryptString, string key)
        {

            //DES Spec. Data 1 System, Key Length 56 Bit
            byte[] btKey = Encoding.UTF8.GetBytes(key.Substring(0, 8));    //w/ Key Length 8 Chars
            // Key needs at least 8 characters, else Substring throws. Those 8 must give exactly 8
            // UTF-8 bytes for DES. The IV is the same bytes, so DESDecode must get the same key.
            byte[] IV = btKey;                                             //IV Value = KEy

            byte[] btUserInput = Encoding.UTF8.GetBytes(encryptString);//String.. -> Every Language-> Unicode=UTF8

            DESCryptoServiceProvider DESCrypto = new DESCryptoServiceProvider();

            MemoryStream msInputStream = new MemoryStream();

            CryptoStream csEncryptor = new CryptoStream(msInputStream, DESCrypto.CreateEncryptor(btKey, IV), CryptoStreamMode.Write);
            csEncryptor.Write(btUserInput, 0, btUserInput.Length);
            // Writes the padded last block. Output is always a multiple of 8 bytes: 5 input bytes
            // give 8, which is 12 Base64 characters.
            csEncryptor.FlushFinalBlock();   //Execute Encrypting!!!

            string strResult = Convert.ToBase64String(msInputStream.ToArray());

            return strResult;
        }

        //I don't want to save pw as plain...
        public static string DESDecode(string decryptString, string key)
        {
            byte[] btKey = Encoding.UTF8.GetBytes(key.Substring(0, 8));    //8Chars.
            byte[] IV = btKey;

            // Input must be DESEncode output. Bad Base64 throws here, and a different key usually
            // throws at FlushFinalBlock.
            byte[] btEncryptedInput = Convert.FromBase64String(decryptString);  //DES Stream -> Stream Byte

            ///////Get Instance
            DESCryptoServiceProvider DESCrypto = new DESCryptoServiceProvider();

            MemoryStream msOutputStream = new MemoryStream(); //After Decrypting, Save to it!

            CryptoStream csDecryptor = new CryptoStream(msOutputStream,
                                                             DESCrypto.CreateDecryptor(btKey, IV),
                                                             CryptoStreamMode.Write);

            csDecryptor.Write(btEncryptedInput, 0, btEncryptedInput.Length);  //Actually Byte Data which changed from String
            csDecryptor.FlushFinalBlock();   //Execute Decrypting!

            string strResult = Encoding.UTF8.GetString(msOutputStream.ToArray()); //Stream -> String ;Decrypt

            return strResult;
        }

        //Encode/Decode(either base64,desencode) work as quick simple function
        private static string EncodeBase64(Encoding encode, string source)
        {
            string result = "";
            // A null source throws here, outside the try.
            byte[] bytes = encode.GetBytes(source);   //Convert string to byte->OutputStream
            try
            {
                result = Convert.ToBase64String(bytes); //Base64 Stream에서 String로.. Return Encoded String in Base64 Format
            }
            catch
            {
                result = source;
            }
            return result;
        }

        /// <summary>
        /// Both public Base64 methods use UTF-8, so their output round-trips.
        /// </summary>
        public static string EncodeBase64(string source)
        {
            //Default UTF8
            return EncodeBase64(Encoding.UTF8, source);
        }

        private static string DecodeBase64(Encoding encode, string result)
        {
            string decode = "";
            // Invalid Base64 throws to the caller here. Only the text decoding falls back to
            // returning the input.
            byte[] bytes = Convert.FromBase64String(result);  //Stream ->Bytes
            try
            {
                decode = encode.GetString(bytes);
            }
            catch
            {
                decode = result;
            }
            return decode;
        }

        public static string DecodeBase64(string result)
        {
            return DecodeBase64(Encoding.UTF8, result);
        }

    }
}
