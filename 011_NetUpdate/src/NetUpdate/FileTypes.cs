/*
 * Kinds of update package: full set, patch, or merged set plus patch.
 */
namespace NetUpdate
{
    enum FileTypes
    {
        ftSet = 0,
        ftPatch = 1,
        ftSetPatch = 2
    }
}
