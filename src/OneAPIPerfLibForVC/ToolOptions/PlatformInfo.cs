/*
 * Pairs a Visual C++ platform name with a target name; each entry of the options control's
 * platform drop-down carries one.
 */
namespace OneAPIPerfLibForVC.ToolOptions
{
    public class PlatformInfo
    {
        public string Platform
        {
            get; set;
        }

        public string TargetPlatform
        {
            get; set;
        }

        public PlatformInfo(string platform, string target)
        {
            Platform = platform;
            TargetPlatform = target;
        }
    }
}
