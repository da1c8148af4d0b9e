/*
 * Holds the instant-play character list and persists it as XML through a DES CryptoStream in a
 * document file. addPeople appends a person unless the nickname already exists, then rewrites the
 * whole file. SaveSettings deletes the old file before writing. LoadSettings returns a new empty
 * instance when the file is missing or reading throws. Both directions use the same static key and
 * IV, which Destroy nulls.
 */
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using Utility;

namespace Login
{
    public class instantPlaySetting
    {
        private static byte[] desKey = new byte[] { 0x00, 0x00, 0x00, 0x00,//8機器密鑰
                                                0x00, 0x00, 0x00, 0x02 };
        private static byte[] desSIV = new byte[] { 0x00, 0x00, 0x00, 0x00,//8機器向量
                                                0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// A public field, so XmlSerializer writes and restores it.
        /// </summary>
        public List<Person> people = new List<Person>();

        //加入一個角色
        public void addPeople(string a_nickName, string a_account, string a_pwd, int a_gender, int a_level) {
            //已經存在則不在添加
            foreach (Person p in people) {
                // The comparison is exact and case-sensitive. On a duplicate, nothing is added and
                // nothing is saved.
                if (p.nickName.Equals (a_nickName))
                    return;
            }

            people.Add (new Person (){
                nickName = a_nickName,
                account = a_account,
                pwd = a_pwd,
                gender = a_gender,
                level = a_level
            });
           
            Save();
        }

        /// <summary>
        /// Reverses Base64 into bytes and reads them as UTF-16 text.
        /// </summary>
        public string DecodePwd(string a_pwd)
        {
            return Encoding.Unicode.GetString (Convert.FromBase64String (a_pwd));
        }

        //儲存
        public void Save()
        {
            SaveSettings(this);
        }

        //路徑名稱
        static string SettingsFilePath()
        {
            return RentetiaUtility.GetDocFileName("instantPlaySetting.xml");
        }

        public static void SaveSettings(instantPlaySetting settings)
        {
            try
            {
                // The old file is deleted before rewriting. Any exception is swallowed, so callers
                // get no signal about whether the file was written.
                File.Delete(SettingsFilePath());
                //使用加密檔寫出
              DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
              FileStream ostream = new FileStream( SettingsFilePath(), FileMode.Create, FileAccess.Write );
              CryptoStream costream = new CryptoStream( ostream, desProvider.CreateEncryptor( desKey, desSIV ), CryptoStreamMode.Write );
              TextWriter writer = new StreamWriter( costream );
              XmlSerializer xmlS = new XmlSerializer(typeof(instantPlaySetting));
              xmlS.Serialize( writer , settings );
              // Closing the writer closes the CryptoStream, which writes the final padded DES
              // block and closes the file. Without this, the last block is lost.
              writer.Close();
            }
            catch
            {
            }
        }

        public static instantPlaySetting LoadSettings()
        {
            if (!File.Exists(SettingsFilePath()))
            {
                return new instantPlaySetting();
            }
            try
            {
                //使用解密檔讀取
                DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();

              FileStream istream = new FileStream( SettingsFilePath(), FileMode.Open, FileAccess.Read );
              CryptoStream cistream = new CryptoStream( istream, desProvider.CreateDecryptor( desKey, desSIV ), CryptoStreamMode.Read );
              TextReader reader = new StreamReader( cistream );
              XmlSerializer xmlS = new XmlSerializer(typeof(instantPlaySetting));
              // A decryption or XML error throws into the catch below, and the caller receives an
              // empty list instead.
              instantPlaySetting result = (xmlS.Deserialize(reader) as instantPlaySetting);
              reader.Close();
              return result;
            }
            catch
            {
            }
            return new instantPlaySetting();
        }
        public static void Destroy()
        {
            // Afterwards, Create{En,De}cryptor receives null inside the try blocks, so saves are
            // skipped and loads return an empty instance.
            desKey = null;
            desSIV = null;
        }
    }


}
