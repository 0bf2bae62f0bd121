/*
 * Checks small shared helpers: pairwise-scale conversion, id lookups in IdTextPair lists,
 * string-list search, language detection from the culture, side-by-side bitmap joining, and shape
 * data read from XAML and image files. A last test creates the documents folder under a temporary
 * HOME. Tests that change the thread culture or HOME put the old value back in a finally block, so
 * later tests see it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Common;
using Common.AlrivanSurvey;
using Common.Gallery;
using Common.Utilities;
using ObleRo.Common;
using Xunit;

// Some tests change process-wide state (HOME, the working folder), so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Common
{
    public class HelperTests
    {
        [Fact]
        public void ScaleValueConverterClampsToTheScale()
        {
            // 60/20 gives 3. 95/5 is 19, which is capped at the scale top of 9. 5/95 is raised to
            // the floor of 1/9. With the last argument true, the 19 comes back unclamped.
            Assert.Equal(3, ScaleValueConverter.Reciprocal(60, 20, 9, false));
            Assert.Equal(9, ScaleValueConverter.Reciprocal(95, 5, 9, false));
            Assert.Equal(1.0 / 9, ScaleValueConverter.Reciprocal(5, 95, 9, false));
            Assert.Equal(19, ScaleValueConverter.Reciprocal(95, 5, 9, true));
            // The expected 0.75 equals 3/(3+1).
            Assert.Equal(0.75, ScaleValueConverter.Complementation(3, 1));
        }

        [Fact]
        public void SearchAndStringHelpers()
        {
            // The third constructor argument is what GetPrefixById returns. An unknown id yields
            // null, and so does a null list.
            var pairs = new List<IdTextPair> { new IdTextPair("1", "Price", "A"), new IdTextPair("2", "Safety", "B") };

            Assert.Equal("Safety", SearchHelper.GetTextById(pairs, "2"));
            Assert.Equal("A", SearchHelper.GetPrefixById(pairs, "1"));
            Assert.Null(SearchHelper.GetTextById(pairs, "3"));
            Assert.Null(SearchHelper.GetPrefixById(null, "1"));
            Assert.True(StringHelper.ExistedInStringList(new List<string> { "x", "y" }, "y"));
            Assert.False(StringHelper.ExistedInStringList(new List<string> { "x" }, "y"));
            // xUnit's Assert.Throws requires the exact type, so a subclass such as
            // ArgumentNullException would fail this check.
            Assert.Throws<Exception>(() => StringHelper.ExistedInStringList(null, "y"));
        }

        [Fact]
        public void LanguageFollowsTheThreadCulture()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
                Assert.True(LanguageHelper.IsZhLanguage());
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Assert.False(LanguageHelper.IsZhLanguage());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void AddBitmapPlacesTheSecondImageRightOfTheFirst()
        {
            // The result is 2+4 = 6 wide and max(3,1) = 3 high. The second image's pixel (3,0)
            // shifts right by the first image's width to (5,0). Pixel (5,2), below the shorter
            // second image, stays fully transparent.
            var first = new Bitmap(2, 3);
            var second = new Bitmap(4, 1);
            first.SetPixel(1, 2, Color.Red);
            second.SetPixel(3, 0, Color.Blue);

            Bitmap joined = ImageHelper.AddBitmap(first, second);

            Assert.Equal(new Size(6, 3), joined.Size);
            Assert.Equal(Color.Red.ToArgb(), joined.GetPixel(1, 2).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), joined.GetPixel(5, 0).ToArgb());
            Assert.Equal(0, joined.GetPixel(5, 2).A);
        }

        [Fact]
        public void GalleryShapesFromXamlAndImages()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string xaml = Path.Combine(dir, "shape.xaml");
            // Path data comes back trimmed of its surrounding spaces, and a file that is not XAML
            // gives null. GetImageShapeInfo returns the base64 of the raw file bytes and throws a
            // plain Exception for a missing file.
            File.WriteAllText(xaml, "<Canvas><Canvas><Path Data=' M0,0 L10,10 Z ' /></Canvas></Canvas>");
            string image = Path.Combine(dir, "shape.bmp");
            File.WriteAllBytes(image, new byte[] { 66, 77, 1, 2 });

            Assert.Equal("M0,0 L10,10 Z", GalleryShapeHelper.GetMetroStudioXamlShapeInfo(xaml));
            Assert.Null(GalleryShapeHelper.GetMetroStudioXamlShapeInfo(image));
            Assert.Equal("Qk0BAg==", GalleryShapeHelper.GetImageShapeInfo(image));
            Assert.Throws<Exception>(() => GalleryShapeHelper.GetImageShapeInfo(Path.Combine(dir, "none.bmp")));
        }

        [Fact]
        public void DocumentsFolderIsCreatedUnderHome()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            string temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(temp);
            try
            {
                // SpecialFolder.Personal is resolved from HOME on Unix, so pointing HOME at a
                // fresh temporary folder keeps the real home untouched.
                Environment.SetEnvironmentVariable("HOME", temp);
                Assert.True(MyDocumentsFolderHelper.CheckDorsarixDocumentsFolder());
                Assert.True(Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), SystemInfo.SoftwareChineseName)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
            // Each of '/', ':' and '*' becomes '_'.
            Assert.Equal("a_b_c_d", MyDocumentsFolderHelper.ConvertToValidateFilename("a/b:c*d"));
        }
    }
}
