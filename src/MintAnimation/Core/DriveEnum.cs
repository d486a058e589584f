/*
 * Declares two drive modes, Custom and Globa, as plain enum values.
 */
namespace MintAnimation.Core
{
    public enum DriveEnum
    {
       
        Custom,
       
        Globa,
    }
}
