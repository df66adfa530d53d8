// Stand-in for the maker's native algorithm library and its C# wrapper. It does the system volume
// sensitivity algorithm's work in managed code: Calculate reads the .par file and the raw float
// frames it names, and GetOutput hands back SVS then VSAC as two floats in unmanaged memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace AlgorithCSWrapper
{
    /// <summary>
    /// Which algorithm of which library, and the code its Calculate returns when it has finished.
    /// </summary>
    public class St_AlgorithType
    {
        public string strAlgorith;
        public string strDllName;
        public string strParFileName;
        public int nFinshCode = AlgorithWrapper.FinishCode;

        public St_AlgorithType(string strAlgorith, string strDllName, string strParFileName)
        {
            this.strAlgorith = strAlgorith;
            this.strDllName = strDllName;
            this.strParFileName = strParFileName;
        }

        /// <summary>
        /// A writable folder for the parameter and data files, made if missing, ending in a
        /// separator.
        /// </summary>
        public static string GetParamPath()
        {
            string strPath = Path.Combine(Path.GetTempPath(), "AlgorithmParam") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(strPath);
            return strPath;
        }
    }

    public static class AlgorithWrapper
    {
        public const int FinishCode = 0;
        public const int ErrorHandle = 1;
        public const int ErrorParamFile = 2;
        public const int ErrorDataFile = 3;

        private const int OutputCount = 2;

        // Output of each algorithm instance, by handle; Zero until a calculation has finished.
        private static readonly Dictionary<IntPtr, IntPtr> s_dictOutputs = new Dictionary<IntPtr, IntPtr>();
        private static int s_nLastHandle = 0;

        public static IntPtr InitAlgorith(string strAlgorith, string strParam, string strDllName)
        {
            IntPtr algorithm = new IntPtr(++s_nLastHandle);
            s_dictOutputs[algorithm] = IntPtr.Zero;
            return algorithm;
        }

        public static bool UnloadAlgorith(IntPtr algorithm)
        {
            IntPtr output;
            if (!s_dictOutputs.TryGetValue(algorithm, out output))
                return false;
            if (output != IntPtr.Zero)
                Marshal.FreeHGlobal(output);
            return s_dictOutputs.Remove(algorithm);
        }

        /// <summary>
        /// Nothing to release: no native library is loaded.
        /// </summary>
        public static void UnloadDll()
        {
        }

        public static int Calculate(IntPtr algorithm, string strParFile, string strOutputPath, int nOption)
        {
            if (!s_dictOutputs.ContainsKey(algorithm))
                return ErrorHandle;

            var dictParams = new Dictionary<string, string>();
            try
            {
                foreach (string strLine in File.ReadAllLines(strParFile))
                {
                    int nPos = strLine.IndexOf(":=");
                    if (nPos > 0)
                        dictParams[strLine.Substring(0, nPos).Trim()] = strLine.Substring(nPos + 2).Trim().TrimEnd(';').Trim();
                }

                int nFrames = int.Parse(dictParams["NumberOfFrames"]);
                int nFramePoints = int.Parse(dictParams["ImageXSize"]) * int.Parse(dictParams["ImageYSize"]);
                long nOffset = long.Parse(dictParams["RawFrameDataOffset"]);
                double fHalfLife = double.Parse(dictParams["HalfLifePeriod"]);
                double fActivity = double.Parse(dictParams["InitRadioactiveActivity"]);
                double fCalibrationTime = double.Parse(dictParams["InitCalibrationTime"]);
                double fAcqTime = double.Parse(dictParams["AcquisitionTime"]);
                bool bMPH = int.Parse(dictParams["IsMPHIn"]) == 1;

                double[] frameCounts = new double[nFrames];
                try
                {
                    byte[] bytes = File.ReadAllBytes(dictParams["RawFrameDataPath"]);
                    if (bytes.Length - nOffset < (long)nFrames * nFramePoints * sizeof(float))
                        return ErrorDataFile;
                    for (int i = 0; i < nFrames; i++)
                        for (int j = 0; j < nFramePoints; j++)
                            frameCounts[i] += BitConverter.ToSingle(bytes, (int)(nOffset + ((long)i * nFramePoints + j) * sizeof(float)));
                }
                catch (IOException)
                {
                    return ErrorDataFile;
                }

                // Activity at the start of the scan, and what decays of it between t0 and t1 per
                // unit of activity: the integral of e^(-λt).
                double fLambda = Math.Log(2) / fHalfLife;
                double fStartActivity = fActivity * Math.Exp(-fLambda * fCalibrationTime);
                Func<double, double, double> decayed = (t0, t1) =>
                    fStartActivity * (Math.Exp(-fLambda * t0) - Math.Exp(-fLambda * t1)) / fLambda;

                double fTotalCounts = 0;
                double[] frameSensitivity = new double[nFrames];
                double fFrameTime = fAcqTime / nFrames;
                for (int i = 0; i < nFrames; i++)
                {
                    fTotalCounts += frameCounts[i];
                    // MPH frames are taken at once, each over the whole scan; others follow one
                    // another.
                    frameSensitivity[i] = bMPH ? frameCounts[i] / decayed(0, fAcqTime)
                        : frameCounts[i] / decayed(i * fFrameTime, (i + 1) * fFrameTime);
                }

                double fMax = double.MinValue, fMin = double.MaxValue, fSum = 0;
                foreach (double fSensitivity in frameSensitivity)
                {
                    fMax = Math.Max(fMax, fSensitivity);
                    fMin = Math.Min(fMin, fSensitivity);
                    fSum += fSensitivity;
                }

                float[] fOutput = new float[OutputCount];
                fOutput[0] = (float)(fTotalCounts / decayed(0, fAcqTime));
                fOutput[1] = (float)((fMax - fMin) / (fSum / nFrames) * 100);

                IntPtr output = s_dictOutputs[algorithm];
                if (output == IntPtr.Zero)
                    output = Marshal.AllocHGlobal(sizeof(float) * OutputCount);
                Marshal.Copy(fOutput, 0, output, OutputCount);
                s_dictOutputs[algorithm] = output;
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is KeyNotFoundException || e is UnauthorizedAccessException)
            {
                return ErrorParamFile;
            }

            return FinishCode;
        }

        public static void GetOutput(IntPtr algorithm, ref IntPtr output, ref int nSizeOfOutput)
        {
            IntPtr result;
            s_dictOutputs.TryGetValue(algorithm, out result);
            output = result;
            nSizeOfOutput = result == IntPtr.Zero ? 0 : sizeof(float) * OutputCount;
        }
    }
}
