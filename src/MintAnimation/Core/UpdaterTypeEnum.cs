/*
 * Lists three update modes named after Unity's Update, FixedUpdate and coroutine loops.
 */
namespace MintAnimation.Core
{
    public enum UpdaterTypeEnum
    {
        Update,
        FixedUpdate,
        Coroutine,
    }
}
