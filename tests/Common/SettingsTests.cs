/*
 * Exercises the XML settings store and the recent-files list in fresh temporary folders. Each file
 * is reread through a new instance to show that the changes reached the disk. Missing keys and
 * missing settings files are expected to raise a plain Exception.
 */
using System;
using System.IO;
using Common.Settings;
using Xunit;

namespace Tests.Common
{
    public class SettingsTests
    {
        /// <summary>
        /// Each call makes a new random folder under the system temp path, and the folders are left
        /// in place.
        /// </summary>
        private static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void SettingsGetSetInsertAndRemove()
        {
            string file = Path.Combine(TempDir(), "settings.xml");
            File.WriteAllText(file, "<settings><language> zh-CN </language><paths/></settings>");
            var settings = new Settings(file);

            // The stored value " zh-CN " comes back trimmed.
            Assert.Equal("zh-CN", settings.GetValueByKey("language"));
            settings.SetValueByKey("language", "en-US");
            // Names and values pair up by position, giving path elements with name and value
            // attributes. RemoveChildNode then drops the one named models, leaving only out.
            settings.InsertChildNode("paths", "path", new[] { "name", "value" }, new[] { "models", "/tmp/models" });
            settings.InsertChildNode("paths", "path", new[] { "name", "value" }, new[] { "out", "/tmp/out" });
            settings.RemoveChildNode("paths", "name", "models");

            var reread = new Settings(file);
            Assert.Equal("en-US", reread.GetValueByKey("language"));
            Assert.Equal(1, reread.GetChildNodeOfKeyNode("paths").Count);
            Assert.Equal("/tmp/out", reread.GetChildNodeOfKeyNode("paths")[0].Attributes["value"].Value);
            Assert.Throws<Exception>(() => reread.GetValueByKey("missing"));
            Assert.Throws<Exception>(() => new Settings(Path.Combine(TempDir(), "none.xml")));
        }

        [Fact]
        public void RecentFilesInsertDeleteAndClean()
        {
            // A missing list file is replaced by the shipped default recent.cfg from the working folder.
            string saved = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                string file = Path.Combine(TempDir(), "recent.xml");
                var recent = new RecentFiles(file);
                Assert.True(File.Exists(file));

                recent.InsertRecentFile("a.prj");
                recent.InsertRecentFile("b.prj");
                recent.InsertRecentFile("c.prj");
                // Re-inserting a.prj moves it to the end, so a,b,c becomes b,c,a. Deleting b.prj
                // then leaves c,a.
                recent.InsertRecentFile("a.prj");
                recent.DeleteRecentFile("b.prj");

                var reread = new RecentFiles(file);
                reread.ReadRecentFilesList();
                Assert.Equal(new[] { "c.prj", "a.prj" }, reread.RecentFilesList);

                // Cleaning empties the list, so the next insert leaves only d.prj.
                reread.CleanRecentFileList();
                reread.InsertRecentFile("d.prj");
                Assert.Equal(new[] { "d.prj" }, reread.RecentFilesList);
            }
            finally
            {
                Environment.CurrentDirectory = saved;
            }
        }
    }
}
