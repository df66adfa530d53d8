/*
 * Checks the shipped config files: each parameter template has one line per key of
 * SVS_Setting_String, and each table template has a Name row for every listed name. Both tests
 * read Config one folder above the base directory, so they fail when it is not deployed there.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NovelPathHelper;
using Xunit;

namespace NovelQCSystemVolumeSensitivityNS.Tests
{
    /// <summary>
    /// The templates that LoadImage and Calc read stand where the code looks for them and hold
    /// what it sets.
    /// </summary>
    public class ConfigTemplateTests
    {
        [Theory]
        [InlineData("SystemVolumeSensitivity_Template.par")]
        [InlineData("SystemVolumeSensitivity_Template_MPH.par")]
        public void ParameterTemplateHoldsEachKeyThatSaveFills(string strTemplate)
        {
            string[] lines = File.ReadAllLines(Path.Combine(AlgorithmHelper.AlgorithmNEMA_TemplatesPath, strTemplate));

            foreach (string strKey in SystemVolumeParam_InputFile.SVS_Setting_String)
            {
                // Each key must match exactly one line. Contains also matches a line whose key
                // only includes strKey, so two such lines fail.
                Assert.Single(lines, strLine => strLine.Trim(' ').Contains(strKey));
            }
        }

        [Theory]
        [InlineData("SVSValue.xml", "QCTime IsotopeName Collimator COR COR_DIFF_LEHR COR_DIFF_LEGP COR_DIFF_HEGP COR_DIFF_MPH")]
        [InlineData("SVSAcqParam.xml", "AcqParamInfo PatientName StudyName SeriesName BodyPart")]
        public void TableTemplateHoldsEachRowThatThePanelSets(string strTemplate, string strNames)
        {
            XElement table = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "..", "Config", "QCConfig", "SystemVolumeSensitivity", strTemplate));
            var names = table.Elements().Select(element => (string)element.Attribute("Name"));

            // Assert.Subset checks that the listed names are a subset of the file's names. Extra
            // rows in the file pass, and rows without a Name add only null.
            Assert.Subset(names.ToHashSet(), strNames.Split(' ').ToHashSet());
        }
    }
}
