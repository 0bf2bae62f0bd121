/*
 * Unit checks for the numeric and text helpers: particle-swarm filling of a missing judgement, AES
 * and MD5 string functions, fraction and number parsing, pairwise scales, expression evaluation,
 * matrix inversion, Gaussian sampling, even-scale conversion and a two-state limit matrix. Each
 * test stands alone with no shared state.
 */
using ObleRo.Algorithm;
using ObleRo.DataStructure;
using ObleRo.Exceptions;
using ObleRo.JudgementMatrix;
using ObleRo.Pso;
using ObleRo.Utilities;
using Xunit;

namespace Tests.ObleRo
{
    public class UtilitiesTests
    {
        [Fact]
        public void PsoFillsAMissingJudgementConsistently()
        {
            // e0 = 2 e1, e1 = 2 e2; the missing e0:e2 (9999) is best filled with 4.
            double[][] m =
            {
                new double[] { 1, 2, 9999 },
                new double[] { 0.5, 1, 2 },
                new double[] { 1.0 / 9999, 0.5, 1 },
            };
            // The swarm writes the filled matrix's weights into w.
            var w = new double[3];

            double cr = PsoAhp.MatrixPsoFill(3, m, 9, 1.0 / 9, w, 2, 2.0, 2.0, 0.001, new Ri());

            // Precision 0 accepts any value that rounds to 4, and 4 makes e0:e2 = e0:e1 · e1:e2.
            // The mirror entry must follow as the reciprocal.
            Assert.Equal(4, m[0][2], 0);
            Assert.Equal(1 / m[0][2], m[2][0], 9);
            Assert.True(cr < 0.01);
            Assert.Equal(1, w[0] + w[1] + w[2], 9);
        }

        [Fact]
        public void AesRoundTripAndWrongIvChangesTheText()
        {
            byte[] iv = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
            var aes = new AesCrypter("short key", iv);

            string cipher = aes.Encrypt("判断矩阵 judgement");

            Assert.NotEqual("判断矩阵 judgement", cipher);
            // A second crypter with the same key and IV restores the text, non-ASCII characters
            // included. Without an IV, encryption fails with exactly System.Exception, because
            // Assert.Throws matches the exact type.
            Assert.Equal("判断矩阵 judgement", new AesCrypter("short key", iv).Decrypt(cipher));
            Assert.Throws<System.Exception>(() => new AesCrypter("short key", null).Encrypt("x"));
        }

        [Fact]
        public void Md5OfAKnownString()
        {
            // The expected value is the lowercase hex MD5 digest of the UTF-8 bytes of "abc".
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Crypter.MD5OfStringUTF8("abc"));
        }

        [Fact]
        public void FractionsAndNumberStrings()
        {
            Assert.Equal("1/7", new Fraction(1.0 / 7).ToString());
            Assert.Equal(0.25, NumberConvertor.ToDouble("0.25"));
            Assert.Equal(1.0 / 7, NumberConvertor.ToDouble("1/7"), 12);
            Assert.Throws<NumberConvertException>(() => NumberConvertor.ToDouble("1/2/3"));
        }

        [Fact]
        public void PairwiseScaleLevels()
        {
            var scale = new PairwiseScale();

            Assert.True(scale.VerifyScaleData());
            Assert.Equal(9, scale.NumberOfScaleLevel());
            // Indices run from −9 to 9: positive ones give the value and negative ones its
            // reciprocal. The zero-based form puts the two ends at 16 and 0, 2.6 snaps to index 3,
            // and a negative value has no index.
            Assert.Equal(9, scale.GetScaleLevelValueByIndex(9));
            Assert.Equal(1.0 / 9, scale.GetScaleLevelValueByIndex(-9), 12);
            Assert.Equal(3, scale.GetSimilarIndexByDoubleValue(2.6));
            Assert.Equal(PairwiseScale.NaValue, scale.GetSimilarIndexByDoubleValue(-1));
            Assert.Equal(16, scale.GetZeroBasedScaleLevelByIndex(9));
            Assert.Equal(0, scale.GetZeroBasedScaleLevelByIndex(-9));
            foreach (ScaleType type in new[] { ScaleType.Scale15, ScaleType.Scale13, ScaleType.Scale12 })
                Assert.True(new PairwiseScale(type).VerifyScaleData());
        }

        [Fact]
        public void ExpressCalculatorCompilesTheExpression()
        {
            // Each $Pn; stands for the nth argument, so 3*2+4 = 10, 1/2 = 0.5 and 1−(−2) = 3. A
            // dangling operator yields null instead of throwing.
            Assert.Equal(10.0, ExpressCalculator.Calc("$P0;*2+$P1;", 3, 4));
            Assert.Null(ExpressCalculator.Calc("$P0;*", 3));
            Assert.Equal(0.5, ExpressCalculator.Calc("$P0;/$P1;", 1, 2));
            Assert.Equal(3.0, ExpressCalculator.Calc("1-$P0;", -2));
        }

        [Fact]
        public void InverseOfAMatrixWithASmallDeterminant()
        {
            double[][] m = { new[] { 1e-4, 0 }, new[] { 0, 1e-4 } };

            // The determinant of 1e-8 is small but non-zero, so the inverse is the 1e4 diagonal.
            var inverse = MatrixCalculator.InverseMatrix(m);

            Assert.Equal(1e4, inverse[0][0], 6);
            Assert.Equal(0, inverse[1][0]);
        }

        [Fact]
        public void BoxMullerSamplesAreFinite()
        {
            // Box–Muller takes the logarithm of a uniform draw, which would be infinite at zero,
            // so many samples are drawn.
            for (int i = 0; i < 1000; i++)
                Assert.False(double.IsInfinity(ZRandom.DoubleRandGauss(0, 1, 2, GaussType.BoxMuller)));
        }

        [Fact]
        public void EvenScaleStepsAreSymmetric()
        {
            // Values of 1 or more map to value − 1, and their reciprocals to the negative: 3 → 2,
            // 1/3 → −2, and −4 back to 1/5.
            Assert.Equal(0, EvenAnd129Converter.GetEvenFrom129(1));
            Assert.Equal(2, EvenAnd129Converter.GetEvenFrom129(3));
            Assert.Equal(-2, EvenAnd129Converter.GetEvenFrom129(1.0 / 3), 12);
            Assert.Equal(1.0 / 5, EvenAnd129Converter.Get129FromEven(-4), 12);
        }

        [Fact]
        public void LimitOfAColumnStochasticMatrix()
        {
            // Stationary vector of [[0.5,0.2],[0.5,0.8]] is (2/7, 5/7) in every column.
            double[][] m = { new[] { 0.5, 0.2 }, new[] { 0.5, 0.8 } };

            var limit = LimitMatrixCalculator.CalcLimitMatrixStandard(m, true, out bool isHierarchy, out int cycles);
            var weights = LimitMatrixCalculator.CalcWeightsFromLimitMatrix(limit, isHierarchy, null);

            // The self-loops leave no hierarchy, and every limit column equals the stationary
            // vector, so weights[0] is 2/7.
            Assert.False(isHierarchy);
            Assert.Equal(2.0 / 7, limit[0][1], 6);
            Assert.Equal(5.0 / 7, limit[1][0], 6);
            Assert.Equal(2.0 / 7, weights[0], 6);
        }
    }
}
