/*
 * Declares an internal class LicenseServer that has no members.
 */
namespace JalreLorCustomAction
{
    class LicenseServer
    {
    }
}
