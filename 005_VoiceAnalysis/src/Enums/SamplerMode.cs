/*
 * Recording has the value 0, so an unset SamplerMode is Recording.
 */
namespace Enums
{
    public enum SamplerMode
    {
        Recording,
        Playing
    }
}
