/*
 * Byte-backed branch kinds; the default value 0 names neither member.
 */
namespace Sellerix.Storage.DAL.Models
{
    public enum BranchType : byte
    {
        Public  = 0x1,
        Private = 0x2
    }
}
