/*
 * Represents one storage version, recording a user Guid, a Created value and an optional reason,
 * along with the values written under it and the branches it is attached to. StoragePair rows
 * point here through their Version column, and BranchVersion rows join versions to branches. The
 * configuration declares that join as a many-to-many relationship using BranchVersion.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;
using System.Collections.Generic;

namespace Sellerix.Storage.DAL.Models;

public class StorageVersion
{
    /// <summary>
    /// Referenced as Version by the StoragePair and BranchVersion foreign keys.
    /// </summary>
    public int Id { get;  set; }
    public Guid UserId { get; set; }
    public int Created { get; set; }
    public string? Reason { get; set; }

    public virtual ICollection<StoragePair>? StoragePairs { get; set; }

    public virtual ICollection<Branch>? Branches { get; set; }
    public virtual ICollection<BranchVersion>? BranchVersions { get; set; }


    public StorageVersion() { }
    public StorageVersion(Guid userId, int created, string? reason,
        ICollection<StoragePair>? storagePairs = default,
        ICollection<BranchVersion>? branchVersions = default, ICollection<Branch>? branches = default) 
        : this()
    {
        Update( userId, created, reason, storagePairs, branchVersions, branches);
    }

    /// <summary>
    /// Applies each argument only when it is non-null. A Guid? checked with is not null behaves
    /// like HasValue, so Guid.Empty is still written. Reason cannot be cleared back to null through
    /// this method.
    /// </summary>
    public void Update(
        Guid? userId = default, int? created = default, 
        string? reason = default,
        ICollection<StoragePair>? storagePairs = default,
        ICollection<BranchVersion>? branchVersions = default
        , ICollection<Branch>? branches = default)
    {
        if(userId is not null)
            UserId = userId.Value;
        if (created is not null)
            Created = created.Value;
        if (reason is not null)
            Reason = reason;

        if (storagePairs is not null)
            StoragePairs = storagePairs;
        
        if (branchVersions is not null)
            BranchVersions = branchVersions;
        
        if (branches is not null)
            Branches = branches;
    }
}

public class StorageVersionConfiguration : IEntityTypeConfiguration<StorageVersion>
{
    public void Configure(EntityTypeBuilder<StorageVersion> entity)
    {
        entity.HasKey(e => e.Id);

        entity.ToTable("StorageVersions", "dbo");
 
        // UsingEntity<BranchVersion> makes BranchVersion, with its own key and foreign keys, the
        // join table for Branches and Versions.
        entity.HasMany(d => d.Branches)
            .WithMany(p => p.Versions).UsingEntity<BranchVersion>();
    }
}
