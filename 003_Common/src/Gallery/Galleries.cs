/*
 * Builds two in-memory lists of galleries, one from a system folder and one from a user folder, by
 * reading every file whose extension matches the configured one. The constructor sets the fields,
 * collects the file paths, and then loads each file in that order. Loading decrypts a file through
 * XmlCrypter, using this class's fixed header and root element name, and parses the resulting XML
 * into a Gallery holding ShapeInfo entries. Each entry is either a point string or a decoded
 * image. Any file that fails to decrypt or parse is silently left out, so the lists can be shorter
 * than the folders. The static Encrypt/Decrypt wrappers let other code write and read files in the
 * same format.
 */
using ObleRo.Extensions;
using ObleRo.Utilities;
using Common.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Xml;

namespace Common.Gallery
{
    /// <summary>
    /// Galleries类用于管理系统画廊和用户创建的画廊。
    /// </summary>
    public class Galleries
    {
        /// <summary>
        /// Folder paths and the extension given to the constructor; either folder path may be null,
        /// in which case that folder is not scanned.
        /// </summary>
        private string _systemGalleriesPath;
        private string _userGalleriesPath;
        private string _extName;
        /// <summary>
        /// Full paths of matching files, filled once by GetGalleriesFileList before any loading
        /// starts.
        /// </summary>
        private List<string> _systemGalleriesFileList;
        private List<string> _userGalleriesFileList;
        /// <summary>
        /// Parsed galleries; these are the same list objects the public properties return unless a
        /// caller replaces them through the setters.
        /// </summary>
        private List<Gallery> _sysGalleries;
        private List<Gallery> _userGalleries;

        /// <summary>
        /// 画廊文件的根元素名和文件头
        /// </summary>
        private const string GalleryRootElementName = "GalleryFile";
        private const string GalleryFileHeader = "Gallery";

        /// <summary>
        /// 读取系统画廊和用户画廊文件夹中扩展名为extName(含".")的全部画廊文件；无法读取的文件被跳过。
        /// </summary>
        public Galleries(string systemGalleriesPath, string userGalleriesPath, string extName, string key, byte[] iv)
        {
            _systemGalleriesPath = systemGalleriesPath;
            _userGalleriesPath = userGalleriesPath;
            _extName = extName;
            _systemGalleriesFileList = new List<string>();
            _userGalleriesFileList = new List<string>();
            _sysGalleries = new List<Gallery>();
            _userGalleries = new List<Gallery>();

            // Must run before the loops below, which only read the path lists this call fills.
            GetGalleriesFileList();
            foreach (var file in _systemGalleriesFileList)
                LoadGallery(file, key, iv, true, _sysGalleries);
            foreach (var file in _userGalleriesFileList)
                LoadGallery(file, key, iv, false, _userGalleries);
        }

        /// <summary>
        /// Decrypts with isGallery true and isUserGallery set to the opposite of isSysGallery, then
        /// parses. Exceptions from decryption are swallowed here, and a null parse result is
        /// skipped, so a bad file never stops the remaining files from loading.
        /// </summary>
        private void LoadGallery(string filename, string key, byte[] iv, bool isSysGallery, List<Gallery> galleries)
        {
            try
            {
                var gallery = GetShapeInfoFromXmlString(GetDecryptedStringFromXml(filename, key, iv, true, !isSysGallery), isSysGallery);
                if (gallery != null)
                    galleries.Add(gallery);
            }
            catch (Exception)
            {
            }
        }

        public List<Gallery> SysGalleriesList
        {
            get { return _sysGalleries; }
            set { _sysGalleries = value; }
        }

        public List<Gallery> UserGalleriesList
        {
            get { return _userGalleries; }
            set { _userGalleries = value; }
        }

        /// <summary>
        /// 获取画廊文件列表
        /// </summary>
        private void GetGalleriesFileList()
        {
            // Each folder is scanned on its own, so a null or missing folder only means that list
            // gets nothing added. An error in the system scan still lets the user folder be read.
            if (_systemGalleriesPath != null)
            {
                try
                {
                    var dir = new DirectoryInfo(_systemGalleriesPath);
                    if (dir.Exists)
                    {
                        var infos = dir.GetFileSystemInfos();
                        foreach (FileSystemInfo info in infos)
                        {
                            // string.Equals is ordinal and case-sensitive, so with ".gal"
                            // configured a file named "a.GAL" is not picked up. Directory entries
                            // are listed too and are matched the same way.
                            if (info.Extension.Equals(_extName))
                            {
                                _systemGalleriesFileList.Add(info.FullName);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            if (_userGalleriesPath == null)
                return;
            try
            {
                var dir = new DirectoryInfo(_userGalleriesPath);
                if (dir.Exists)
                {
                    var infos = dir.GetFileSystemInfos();
                    foreach (FileSystemInfo info in infos)
                    {
                        if (info.Extension.Equals(_extName))
                        {
                            _userGalleriesFileList.Add(info.FullName);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 加密xml文件
        /// </summary>
        /// <param name="xmlString">xml字符串</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">向量</param>
        /// <param name="saveFilename">保存的文件名</param>
        public static void EncryptXmlString(
            string xmlString,
            string key, byte[] iv,
            string saveFilename,
            long picSize = -1,
            string picBase64 = null,
            bool isGallery = false, bool isUserGallery = false)
        {
            // Passes this class's fixed header and root element name, so files written here can be
            // read back by GetDecryptedStringFromXml below.
            XmlCrypter.EncryptXmlStringAndSave(xmlString, GalleryFileHeader, GalleryRootElementName, key, iv, saveFilename,
                picSize, picBase64, isGallery, isUserGallery);
        }

        /// <summary>
        /// 从加密的xml文件中读取字符串
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">向量</param>
        public static string GetDecryptedStringFromXml(
            string filename,
            string key, byte[] iv,
            bool isGallery = false, bool isUserGallery = false)
        {
            // Uses the same header and root element name that EncryptXmlString writes with.
            return XmlCrypter.GetDecryptedStringFromXml(filename, GalleryFileHeader, GalleryRootElementName, key, iv,
                isGallery, isUserGallery);
        }

        /// <summary>
        /// 从解密后的xml字符串中获取画廊的信息。
        /// 包括画廊的名称、作者、日期以及各形状的坐标点或图片。
        /// </summary>
        /// <param name="xmlString">解密后的xml字符串</param>
        /// <param name="isSysGallery">是否是系统自带画廊</param>
        /// <returns>解析失败时返回null</returns>
        private Gallery GetShapeInfoFromXmlString(string xmlString, bool isSysGallery)
        {
            Gallery gallery = new Gallery();
            if (isSysGallery)
                gallery.IsSystemGallery = true;
            else
                gallery.IsSystemGallery = false;
            // Any failure inside the try below, such as a missing element or attribute causing a
            // NullReferenceException, becomes a null return. A file lacking any one of the five
            // header elements therefore yields no gallery at all.
            var doc = new XmlDocument();

            try
            {
                doc.LoadXml(xmlString);
                gallery.NameZh = doc["gallery"]["name"].InnerText.Trim();
                gallery.NameEn = doc["gallery"]["nameenglish"].InnerText.Trim();
                gallery.AuthorZh = doc["gallery"]["author"].InnerText.Trim();
                gallery.AuthorEn = doc["gallery"]["authorenglish"].InnerText.Trim();
                gallery.Date = doc["gallery"]["date"].InnerText.Trim();

                //获取画廊中的每一个形状信息
                var shapeList = doc["gallery"]["shapelist"];
                // A missing shapelist is not an error: the gallery is still returned, just with no
                // shapes.
                if (shapeList != null)
                {
                    foreach (XmlNode item in shapeList.ChildNodes)
                    {
                        var itemName = item.Attributes["name"].InnerText.Trim()
                            .GetSimplifiedString(12);
                        var itemNameEnglish = item.Attributes["nameenglish"].InnerText.Trim()
                            .GetSimplifiedString(12);

                        string shapeName;
                        // Only a culture named zh-CN, in any letter case, gets the Chinese display
                        // name. Every other culture, zh-TW included, gets the English one.
                        if (Thread.CurrentThread.CurrentCulture.Name.ToUpper()
                            .Equals("ZH-CN"))
                            shapeName = item.Attributes["name"].InnerText.Trim();
                        else
                            shapeName = item.Attributes["nameenglish"].InnerText.Trim();
                        // Convert.ToBoolean accepts only "True" or "False" in any case; any other
                        // text throws, and the whole gallery is discarded by the outer catch.
                        bool isPoints = Convert.ToBoolean(item.Attributes["isPoints"].InnerText.Trim());

                        // Point shapes keep the raw points string and no image; image shapes keep
                        // both the Base64 text and the decoded bitmap.
                        if (isPoints)
                        {
                            var p = item.Attributes["points"].InnerText.Trim();
                            var shape = new ShapeInfo(itemName, itemNameEnglish,
                                shapeName, p, isPoints, null, null);
                            gallery.AddShape(shape);
                        }
                        else
                        {
                            var strBase64 = item.Attributes["imgBase64"].InnerText.Trim();
                            MemoryStream stream = null;
                            BitmapImage img = null;
                            try
                            {
                                var rawData = Convert.FromBase64String(strBase64);
                                stream = new MemoryStream(rawData);
                                img = new BitmapImage();
                                img.BeginInit();
                                img.StreamSource = stream;
                                // OnLoad makes EndInit read the whole stream at once, which is
                                // what allows the finally block to close the stream right after.
                                // Freeze then makes the bitmap read-only, so it can be used from
                                // threads other than this one.
                                img.CacheOption = BitmapCacheOption.OnLoad;
                                img.EndInit();
                                img.Freeze();
                                var shape = new ShapeInfo(itemName, itemNameEnglish,
                                    shapeName, null, isPoints, strBase64, img);
                                gallery.AddShape(shape);
                            }
                            catch (Exception)
                            {
                                // The rethrown exception is caught by the outer catch, so a single
                                // undecodable image makes the method return null for the entire
                                // gallery.
                                throw new Exception("加载失败：");
                            }
                            finally
                            {
                                stream?.Close();
                            }
                        }

                    }
                }
                return gallery;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
