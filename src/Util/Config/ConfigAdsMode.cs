/*
 * Lists the ads modes a config can name; Full is the only one.
 */
namespace Miraren.Util.Config
{
    public enum ConfigAdsMode
    {
        Full
    }
}
