/*
 * Follows the host's path through DllMain. The creator lists exactly one class, builds the
 * activity by that name, which reports it as ActivityName, and gives null for a name it does not
 * list.
 */
using NovelGeneralCreatorNS;
using NovelProtocolInterface;
using Xunit;

namespace NovelQCSystemVolumeSensitivityNS.Tests
{
    public class ActivityCreationTests
    {
        [Fact]
        public void HostCreatesTheActivityByNameThroughDllMain()
        {
            INovelGeneralCreator creator = new NovelGeneralFactoryNS.DllMain().CreateGFCreator();
            Assert.Equal(new[] { "NovelQCSystemVolumeSensitivity" }, creator.GFClassList);

            INovelActivity activity = creator.CreateObject("NovelQCSystemVolumeSensitivity") as INovelActivity;
            Assert.NotNull(activity);
            Assert.Equal("NovelQCSystemVolumeSensitivity", activity.ActivityName);
            Assert.Null(creator.CreateObject("NovelQCOtherActivity"));

            activity.Uninit();
        }
    }
}
