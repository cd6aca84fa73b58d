/*
 * Stores which flag roles an application user holds on a branch, one row per branch-user pair in
 * dbo.ApplicationUserBranchRoles. Constructors and Update set the values, and the configuration
 * gives EF Core the composite key and a BranchId index.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;

namespace Sellerix.Storage.DAL.Models;

/// <summary>
/// Values are powers of two so they combine bitwise: View | Edit is 3, all three together are 7,
/// and 0 means no role.
/// </summary>
[Flags]
public enum BranchRole : byte
{
    View = 1,
    Edit = 2,
    Wipe = 4,
}
public class ApplicationUserBranchRole
{
    public int BranchId { get; set; }
    public string ApplicationUserId { get; set; }
    public string? ApplicationUserName { get; set; }
    public BranchRole Roles { get; set; }

    public ApplicationUserBranchRole() { }
    public ApplicationUserBranchRole(int branchId, string applicationUserId)
    {
        BranchId = branchId;
        ApplicationUserId = applicationUserId;
    }
    public ApplicationUserBranchRole(int branchId, string applicationUserId,
              
              string? applicationUserName, BranchRole roles)
        : this(branchId, applicationUserId)
    {
        Update(applicationUserName, roles);
    }


    /// <summary>
    /// Null arguments leave a property as it is, and roles replaces the whole set: a row holding
    /// View | Edit that is updated with Wipe ends up as 4, not 7.
    /// </summary>
    public void Update(string? applicationUserName = default,  BranchRole? roles = default)
    {
        if (applicationUserName is not null)
            ApplicationUserName = applicationUserName;
        if (roles.HasValue)
            Roles = roles.Value;
    }
}

public class ApplicationUserBranchRoleConfiguration : IEntityTypeConfiguration<ApplicationUserBranchRole>
{
    public void Configure(EntityTypeBuilder<ApplicationUserBranchRole> entity)
    {
        entity.HasKey(e => new { e.BranchId, e.ApplicationUserId })
            .HasName("PK_dbo.ApplicationUserBranchRoles");

        entity.ToTable("ApplicationUserBranchRoles", "dbo");

        entity.HasIndex(e => e.BranchId, "ApplicationUserBranchRoles_IX_BranchId");
    }
}
