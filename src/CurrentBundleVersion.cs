/// <summary>
/// Current bundle version.
/// </summary>
///
#define DEFINE_CURRENT_BUNDLE_VERSION
public class CurrentBundleVersion
{
	public static readonly string bundleIdentifier = "netsolranex.wg06";

#if DEFINE_CURRENT_BUNDLE_VERSION
	public static string version = "1.88";
#endif
}
