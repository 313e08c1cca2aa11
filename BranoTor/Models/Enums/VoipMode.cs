/*
 * Three modes; PortIn is 0 and therefore the default value.
 */
namespace BranoTor.Models.Enums
{
    public enum VoipMode
    {
        PortIn,
        Geographic,
        Number
    }
}
