/*
 * Links a storage version to a branch. Each row pairs a Version, which refers to a StorageVersion
 * Id, with a BranchId, and the pair is the primary key, so a version appears at most once per
 * branch. The same type is the join entity for the many-to-many mapping between
 * StorageVersion.Branches and Branch.Versions.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Sellerix.Storage.DAL.Models;

public class BranchVersion
{
    public int Version { get; set; }
    public int BranchId { get; set; }

    public virtual StorageVersion StorageVersion { get; set; } = null!;
    public virtual Branch Branch { get; set; } = null!;

    public BranchVersion() { }
    /// <summary>
    /// Sets only the key columns. The navigations stay unset until Update or EF Core loading fills
    /// them.
    /// </summary>
    public BranchVersion(int version, int branchId) { 
        Version = version;
        BranchId = branchId;    
    }

    public BranchVersion( int version, int branchId,
                                  StorageVersion storageVersion = null!,
                                  Branch branch = null!) : this(version, branchId)
    {
        Update(storageVersion, branch);
    }

    /// <summary>
    /// Null arguments are skipped, so existing navigations are never cleared here.
    /// </summary>
    public void Update(StorageVersion storageVersion = null!, Branch branch = null!)
    {
        if (storageVersion is not null)
            StorageVersion = storageVersion;
        if (branch is not null)
            Branch = branch;
    }
}
public class BranchVersionConfiguration : IEntityTypeConfiguration<BranchVersion>
{
    public void Configure(EntityTypeBuilder<BranchVersion> entity)
    {
        entity.HasKey(e => new { e.Version, e.BranchId })
            .HasName("PK_dbo.VersionBranchReferences");

        entity.ToTable("BranchVersions", "dbo");

        // Separate single-column indexes serve lookups from either side, since the composite key
        // leads with Version and does not cover searches by BranchId alone.
        entity.HasIndex(e => e.BranchId, "VersionBranchReferences_IX_BranchId");

        entity.HasIndex(e => e.Version, "VersionBranchReferences_IX_Version");

        entity.HasOne(e => e.Branch)
            .WithMany(p => p.BranchVersions)
            .HasForeignKey(d => d.BranchId)
            .HasConstraintName("FK_dbo.VersionBranchReferences_dbo.Branches_BranchId");

        entity.HasOne(e => e.StorageVersion)
            .WithMany(p => p.BranchVersions)
            .HasForeignKey(d => d.Version)
            .HasConstraintName("FK_dbo.VersionBranchReferences_dbo.StorageVersionManagers_Versi");
    }
}
