/*
 * Declares an empty internal class with no members or behavior.
 */
namespace QuaroTro.Services
{
    class MyFirebaseMessagingService
    {
    }
}
