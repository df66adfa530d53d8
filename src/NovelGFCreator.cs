/*
 * Creates the volume-sensitivity activity by class name. GFClassList reports the one supported
 * name and ignores assignments, and CreateObject returns null for any other name.
 */
namespace NovelQCSystemVolumeSensitivityNS
{
    using NovelGeneralCreatorNS;

    class NovelGFCreator : INovelGeneralCreator
    {
        public string[] GFClassList
        {
            get { return SupportClassNames; }
            set { }
        }

        private readonly string[] SupportClassNames = { "NovelQCSystemVolumeSensitivity" };

        public object CreateObject(string strClassName)
        {
            switch (strClassName)
            {
                case "NovelQCSystemVolumeSensitivity":
                    return new NovelQCSystemVolumeSensitivity();
            }

            // 这里就是工厂方法
            return null;
        }
    }
}
