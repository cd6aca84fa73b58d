/*
 * Branch kinds stored as bytes: Private is implicitly 2, and 0 has no name.
 */
namespace Sellerix.Storage.DAL.Models.Enums;

public enum BranchTypeEnum : byte
{
    Public = 1,
    Private,
}
