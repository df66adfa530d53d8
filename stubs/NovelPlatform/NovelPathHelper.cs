// Stand-in for the host's path helper.
using System;
using System.IO;

namespace NovelPathHelper
{
    public static class AlgorithmHelper
    {
        /// <summary>
        /// The folder of the algorithm parameter templates, Config\AlgorithmNEMA_Templates beside
        /// the folder the host runs in; no trailing separator.
        /// </summary>
        public static string AlgorithmNEMA_TemplatesPath
        {
            get
            {
                return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    "..", "Config", "AlgorithmNEMA_Templates"));
            }
        }
    }
}
