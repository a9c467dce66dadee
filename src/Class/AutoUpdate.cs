/*
 * Works out which update files need downloading by comparing a local ClentFile.xml with the copy
 * at a decrypted update address. WhetherUpdate checks the connection and creates an empty local
 * manifest on first run. It then reads the Name and Version of each /Config/Files/File from both
 * documents through the two XPath helpers, and returns the names whose local entry is missing or
 * differs. IniReadValue separately reads one INI value through the Windows profile API.
 */
using NordaRo.Commd;
using NordaRo.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Xml;

namespace NordaRo.Class
{
    class AutoUpdate
    {
        /// <summary>
        /// Returns the number of characters copied into retVal, not counting the terminating null;
        /// IniReadValue decodes exactly that many bytes.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(string section, string key, string def, Byte[] retVal, int size, string filePath);

        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int connectionDescription, int reservedValue); //网络状态
        /// <summary>
        /// 是否修改
        /// </summary>
        /// <returns></returns>
        public static List<string> WhetherUpdate()
        {
            // Stays empty when offline, so callers then get an empty list; the XPath failure paths
            // below return null instead.
            List<string> File_Name = new List<string>();

            // The update base address is stored encrypted in the app config; the server manifest
            // is read from this base plus /ClentFile.xml.
            string UpdateUrl = WPF_GF.Crypt.GfDeCrypt("CRYPT_KEY_PLACEHOLDER", WPF_GF.Public_Class.GetAppConfig("UpdateUrl"));

            if (IsConnected())
            {
                string ClentPath = AppDomain.CurrentDomain.BaseDirectory + @"ClentFile.xml";
                // With no local manifest an empty one is written, so every server file then counts
                // as new.
                if (!File.Exists(ClentPath))
                {
                    XmlDocument xml = new XmlDocument();
                    XmlDeclaration xmldecl;
                    //创建类型声明节点  
                    xmldecl = xml.CreateXmlDeclaration("1.0", "utf-8", null);
                    // On a new document DocumentElement is null, so InsertBefore places the
                    // declaration as the first child.
                    XmlElement root = xml.DocumentElement;
                    xml.InsertBefore(xmldecl, root);

                    //创建根节点  
                    XmlElement rootElement = xml.CreateElement("Config");

                    xml.AppendChild(rootElement);

                    //创建子节点  
                    XmlElement Version = xml.CreateElement("Version");
                    rootElement.AppendChild(Version);
                    XmlElement Remark = xml.CreateElement("Remark");
                    rootElement.AppendChild(Remark);
                    XmlElement Files = xml.CreateElement("Files");
                    rootElement.AppendChild(Files);
                    xml.Save(ClentPath);
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(ClentPath);

                List<UpdateFileInfoModel> localFiles = new List<UpdateFileInfoModel>();

                XmlNodeList xmlNodeBlockArr = GetXmlNodeListByXpath(xmlDoc, @"/Config/Files/File");
                if (xmlNodeBlockArr == null)
                    return null;

                foreach (XmlNode xmlNode in xmlNodeBlockArr)
                {
                    localFiles.Add(new UpdateFileInfoModel()
                    {
                        Name = GetNodeAttributeValue(xmlNode, "Name"),
                        Version = GetNodeAttributeValue(xmlNode, "Version"),
                    });
                }


                XmlDocument xmlDoc1 = new XmlDocument();
                // Load fetches the remote manifest straight from the URL; a download or parse
                // failure throws out of this method uncaught.
                xmlDoc1.Load(UpdateUrl + @"/ClentFile.xml");

                List<UpdateFileInfoModel> serverFiles = new List<UpdateFileInfoModel>();

                XmlNodeList xmlNodeBlockArr1 = GetXmlNodeListByXpath(xmlDoc1, @"/Config/Files/File");
                if (xmlNodeBlockArr1 == null)
                    return null;

                foreach (XmlNode xmlNode in xmlNodeBlockArr1)
                {
                    serverFiles.Add(new UpdateFileInfoModel()
                    {
                        Name = GetNodeAttributeValue(xmlNode, "Name"),
                        Version = GetNodeAttributeValue(xmlNode, "Version"),
                        Size = GetNodeAttributeValue(xmlNode, "Size"),
                    });

                }

                foreach (UpdateFileInfoModel item in serverFiles)
                {
                    // Matching is by exact Name, and Find returns the first local duplicate.
                    // Server a.dll version 2 against local a.dll version 1 is listed, as is any
                    // server file absent locally; local-only files are ignored. Versions compare
                    // as plain strings, so 1.0 and 1.00 differ.
                    UpdateFileInfoModel updateFileInfo = localFiles.Find(file => file.Name == item.Name);
                    //文件不存在或文件版本不一致
                    if (updateFileInfo == null || updateFileInfo.Version != item.Version)
                    {
                        File_Name.Add(item.Name);
                    }
                }
            }
            else
            {
                MessageBox.Show("网络未连接！");
            }
            return File_Name;
        }

        private static bool IsConnected()
        {
            int i;
            return InternetGetConnectedState(out i, 0);
        }

        #region 静态方法
        /// <summary>
        /// 通过XPath获取XML对象
        /// </summary>
        /// <param name="xmlDoc">XML对象</param>
        /// <param name="xpath">XPath语句</param>
        /// <returns>xml内容对象</returns>
        public static XmlNodeList GetXmlNodeListByXpath(XmlDocument xmlDoc, string xpath)
        {
            // SelectNodes gives an empty list when nothing matches, so null comes back only after
            // an exception and the message box.
            try
            {
                return xmlDoc.SelectNodes(xpath);
            }
            catch
            {
                MessageBox.Show("获取Xml对象异常！");
                return null;
            }
        }

        /// <summary>
        /// 获取XML节点属性值
        /// </summary>
        /// <param name="xmlNode">XML节点对象</param>
        /// <param name="xmlAttributeName">xml属性名称</param>
        /// <returns>附加属性值</returns>
        public static string GetNodeAttributeValue(XmlNode xmlNode, string xmlAttributeName)
        {
            // A node without attributes, or without the named one, yields an empty string.
            if (xmlNode.Attributes.Count > 0)
            {
                XmlAttribute xmlAttribute = xmlNode.Attributes[xmlAttributeName];
                return xmlAttribute != null ? xmlAttribute.Value : "";
            }
            else
            {
                return "";
            }
        }
        #endregion
        /// <param name="Section">节名</param>    
        /// <param name="Key">键名</param>    

        public static string IniReadValue(string Section, string Key, string inipath)
        {
            // GetUpperBound(0) is 1023, so longer values come back cut short; a missing key gives
            // the empty default and a count of 0.
            Byte[] buffer = new Byte[1024];
            int bufLen = GetPrivateProfileString(Section, Key,
                "", buffer, buffer.GetUpperBound(0),
                inipath);
            return Encoding.UTF8.GetString(buffer, 0, bufLen);
        }
    }
}
