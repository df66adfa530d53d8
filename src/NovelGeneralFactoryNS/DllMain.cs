/*
 * Entry class that hands out the creator that builds this activity by name.
 */
namespace NovelGeneralFactoryNS
{
    using NovelGeneralCreatorNS;
    using NovelQCSystemVolumeSensitivityNS;

    public class DllMain
    {
        public INovelGeneralCreator CreateGFCreator()
        {
            return new NovelGFCreator();
        }
    }
}
