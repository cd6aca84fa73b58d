/*
 * Records which creator, identified by a Guid, set up a branch, together with a Created value, as
 * rows of dbo.BranchCreators keyed by branch and creator together. Construction and Update share
 * the rule that null arguments are skipped, and the configuration ties each row one-to-one to its
 * Branch.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;

namespace Sellerix.Storage.DAL.Models;

/// <summary>
/// Store branch creator
/// </summary>
public class BranchCreator
{
    public int BranchId { get; set; }
    public Guid CreatorId { get; set; }
    public int Created { get; set; }

    public virtual Branch Branch { get; set; } = null!;

    public BranchCreator() { }
    /// <summary>
    /// Need for setup branch creator
    /// </summary>
    /// <param name="branchId"></param>
    /// <param name="creatorId"></param>
    public BranchCreator(int branchId, Guid creatorId)
    {
        BranchId = branchId;
        CreatorId = creatorId;
    }

    public BranchCreator( int branchId, Guid creatorId,
                         int created, Branch branch = default!)
        : this(branchId, creatorId)
    {
        Update(created, branch);
    }

    /// <summary>
    /// Created is set only when given and Branch only when non-null, so Update() with no arguments
    /// changes nothing.
    /// </summary>
    public void Update(int? created = default, Branch branch = default!)
    {
        if (created.HasValue)
            Created = created.Value;
        if (branch is not null)
            Branch = branch;
    }
}
public class BranchCreatorConfiguration : IEntityTypeConfiguration<BranchCreator>
{
    public void Configure(EntityTypeBuilder<BranchCreator> entity)
    {
        // The key pairs BranchId with CreatorId, and the separate index below serves lookups by
        // BranchId alone.
        entity.HasKey(e => new { e.BranchId, e.CreatorId })
            .HasName("PK_dbo.BranchCreators");

        entity.ToTable("BranchCreators", "dbo");

        entity.HasIndex(e => e.BranchId, "BranchCreators_IX_BranchId");

        entity.HasOne(d => d.Branch)
            .WithOne(p => p.BranchCreator);
    }
}
