// Stand-in for the host's creator interface: what DllMain hands the host so that it can build
// the module's activities by class name.
namespace NovelGeneralCreatorNS
{
    /// <summary>
    /// Factory of one module: lists the class names it builds and builds one by name.
    /// </summary>
    public interface INovelGeneralCreator
    {
        string[] GFClassList { get; set; }

        object CreateObject(string strClassName);
    }
}
