/*
 * Two-state enum; New is 0 and so the default value, Existing is 1.
 */
namespace BranoTor.Enums
{
    public enum Mode
    {
        New,
        Existing
    }
}
