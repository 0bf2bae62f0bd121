/*
 * Round-trips encrypted project and gallery files through XmlCrypter with one fixed key and IV.
 * The tests check that every part comes back, that the model text is not stored in the clear, and
 * that a tampered file or the wrong kind of gallery is refused. Tampering is done by loading the
 * saved XML, editing one element and saving it again before the read.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Common.Utilities;
using Common.Velsabex;
using ObleRo.Common;
using ObleRo.DataStructure;
using ObleRo.DataStructures;
using ObleRo.Exceptions;
using ObleRo.JudgementMatrix;
using Tests.ObleRo;
using Xunit;

namespace Tests.Common
{
    public class XmlCrypterTests
    {
        private const string Key = "project key";
        /// <summary>
        /// The same key and IV are passed to both save and load.
        /// </summary>
        private static readonly byte[] Iv = { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 1, 2, 3, 4, 5, 6 };

        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        [Fact]
        public void ProjectFileSurvivesSaveAndLoad()
        {
            string file = TempFile();
            var expert = new Expert("Wang", true, 1)
            {
                Matrices = new JudgementMatrices { ControlMatrices = new List<JudgementMatrix> { MatrixTests.Matrix(3) } },
            };
            var formula = new CtrlCriteriaIntegerFormula("w1*v1", "w1*v1+w2*v2",
                new List<VariableOfFormula> { new VariableOfFormula("W1", "N1", 0), new VariableOfFormula("W2", "N2", 0) });
            var alternatives = new List<AlternativeCluster> { new AlternativeCluster("K2", "Suppliers", "B", new List<string> { "N3", "N4" }) };

            // The root and file element names must match on reading; passing Other instead of
            // Project below makes the read throw.
            XmlCrypter.EncryptXmlStringsAndSave("v1", ProjectType.VELSABEX_ONLY, "<Root>model</Root>",
                new List<VelsabexNetworkDiagram> { new VelsabexNetworkDiagram("B", "<diagram>net</diagram>") },
                new List<Expert> { expert }, new PairwiseScale(ScaleType.Scale15), formula, alternatives,
                "Project", "ProjectFile", Key, Iv, file);
            string model = XmlCrypter.GetDecryptedStringsFromXml(file, "Project", "ProjectFile", Key, Iv,
                out string version, out ProjectType type, out var networks, out var experts, out var scale, out var readFormula, out var readAlternatives);

            // The plain word model is absent from the saved file, so the model text is stored only
            // in encrypted form.
            Assert.DoesNotContain("model", File.ReadAllText(file));
            Assert.Equal("<Root>model</Root>", model);
            Assert.Equal("v1", version);
            Assert.Equal(ProjectType.VELSABEX_ONLY, type);
            Assert.Equal("<diagram>net</diagram>", networks[0].DiagramData);
            Assert.Equal("B", networks[0].CriterionId);
            // The e0-to-e1 judgement of 3 survives the round trip.
            Assert.Equal(3, experts[0].Matrices.ControlMatrices[0].GetRelative("e0", "e1"));
            Assert.Equal(ConstScaleValues(ScaleType.Scale15), scale.ScalesValueString);
            Assert.Equal(ScaleType.EQUAL, scale.TypeOfScale);
            Assert.Equal("w1*v1+w2*v2", readFormula.FullFormula);
            Assert.Equal("N2", readFormula.VariableNames[1].ElementId);
            Assert.Equal(new[] { "N3", "N4" }, readAlternatives[0].NodeIds);
            Assert.Throws<System.Exception>(() => XmlCrypter.GetDecryptedStringsFromXml(file, "Other", "ProjectFile", Key, Iv,
                out version, out type, out networks, out experts, out scale, out readFormula, out readAlternatives));
        }

        /// <summary>
        /// Builds the reference value string from a fresh scale of the same type, so the test does
        /// not hard-code it.
        /// </summary>
        private static string ConstScaleValues(ScaleType type)
        {
            return new PairwiseScale(type).ScalesValueString;
        }

        [Fact]
        public void TamperedProjectIsRejected()
        {
            string file = TempFile();
            // A null version, scale, formula and alternative list are accepted on save.
            XmlCrypter.EncryptXmlStringsAndSave(null, ProjectType.NO_TYPE, "<Root/>", new List<VelsabexNetworkDiagram>(),
                new List<Expert>(), null, null, null, "Project", "ProjectFile", Key, Iv, file);
            var doc = new XmlDocument();
            doc.Load(file);
            XmlElement data = doc["ProjectFile"][XmlElementText.MODEL_ENCRYPTED_STRING];
            // Rotating the first four characters to the end keeps the same length and characters.
            // The read is expected to fail with Md5VerifyFailedException rather than any other
            // error.
            data.InnerText = data.InnerText.Substring(4) + data.InnerText.Substring(0, 4);
            doc.Save(file);

            Assert.Throws<Md5VerifyFailedException>(() => XmlCrypter.GetDecryptedStringsFromXml(file, "Project", "ProjectFile", Key, Iv,
                out _, out _, out _, out _, out _, out _, out _));
        }

        [Fact]
        public void GalleryFilesKeepTheirKind()
        {
            string system = TempFile(), user = TempFile();
            // The last flag marks a user gallery. The system file is saved with 3 and AAAA, the
            // user file with -1 and null.
            XmlCrypter.EncryptXmlStringAndSave("<gallery/>", "Gallery", "GalleryFile", Key, Iv, system, 3, "AAAA", true, false);
            XmlCrypter.EncryptXmlStringAndSave("<gallery/>", "Gallery", "GalleryFile", Key, Iv, user, -1, null, true, true);

            Assert.Equal("<gallery/>", XmlCrypter.GetDecryptedStringFromXml(system, "Gallery", "GalleryFile", Key, Iv, true, false));
            Assert.Equal("<gallery/>", XmlCrypter.GetDecryptedStringFromXml(user, "Gallery", "GalleryFile", Key, Iv, true, true));
            // Reading the system file with the user flag set raises GalleryTypeWrongException,
            // carrying WrongType User and the file name.
            var wrong = Assert.Throws<GalleryTypeWrongException>(() => XmlCrypter.GetDecryptedStringFromXml(system, "Gallery", "GalleryFile", Key, Iv, true, true));
            Assert.Equal(GalleryTypeWrongType.User, wrong.WrongType);
            Assert.Equal(system, wrong.GalleryDataFileName);

            var doc = new XmlDocument();
            doc.Load(system);
            // Overwriting the stored verify code with 32 '0' characters, the length of an MD5 hex
            // digest, makes an otherwise intact file fail verification.
            doc["GalleryFile"][XmlElementText.FILE_VERIFY_CODE].InnerText = new string('0', 32);
            doc.Save(system);
            Assert.Throws<Md5VerifyFailedException>(() => XmlCrypter.GetDecryptedStringFromXml(system, "Gallery", "GalleryFile", Key, Iv, true, false));
        }
    }
}
