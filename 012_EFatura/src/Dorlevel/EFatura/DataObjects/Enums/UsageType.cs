/*
 * Stored as a short in KULLANIM_YERI; All serves every usage.
 */
namespace Dorlevel.EFatura.DataObjects.Enums
{
    public enum UsageType : short
    {
        All = 0,
        EDefter = 1,
        EFatura = 2
    }
}
