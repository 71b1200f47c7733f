/*
 * Declares an empty settings type with no fields or behavior.
 */
namespace OBTAVEL.Linker
{
    public class BundlesSettingsData
    {
    }
}
