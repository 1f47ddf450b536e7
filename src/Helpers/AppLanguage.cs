/*
 * Defines two language values; by C# default, English is 0 and Arabic is 1.
 */
namespace DrasaVel.Helpers
{
    public enum AppLanguage
    {
        English,
        Arabic
    }
}
