/*
 * Stores JSON strings as AES-encrypted files named name.json under persistentDataPath/Database.
 * FileWrite encrypts and writes, and FileLoad reads back and decrypts.
 */
using System.Text;
using System.IO;
using AvoEx;
using UnityEngine;

public static class Save_Json
{
   public static string FileLoad(string name)
   {
      string path = Application.persistentDataPath + "/Database/";
      string FILE_PATH = path + name + ".json";

      string load_str;

      if (!File.Exists(FILE_PATH))
      {
         // A missing file returns an empty string instead of throwing.
         return string.Empty;
      }

      // Code page 65001 is UTF-8.
      Encoding enc = Encoding.GetEncoding(65001);

      load_str = File.ReadAllText(FILE_PATH, enc);

      string decryptString = AesEncryptor.DecryptString(load_str);


      return decryptString;
   }


   public static void FileWrite(string name, string jsontext)
   {
      string path = Application.persistentDataPath + "/Database/";

      if (!Directory.Exists(path))
      {
         Directory.CreateDirectory(path);
      }

      var encryptedString = AesEncryptor.Encrypt(jsontext);

      System.IO.File.WriteAllText((path + name + ".json"), encryptedString);

   }
}
