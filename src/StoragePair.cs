/*
 * Stores one binary value per key and storage version in dbo.StoragePairs, with a surrogate Id as
 * the primary key and a unique (Key, Version) index. Version also serves as the foreign key to
 * StorageVersion.Id, tying each value to its version. Extension methods compare a stored value
 * with new bytes to tell whether it changed.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Linq;

namespace Sellerix.Storage.DAL.Models;

public class StoragePair : IStoragePair
{
    public int Id { get; set; }
    public long Key { get; set; }
    public int Version { get; set; }
    public byte[] Value { get; set; } = null!;

    public virtual StorageVersion StorageVersion { get; set; } = null!;

    public StoragePair() { }
    public StoragePair( long key, int version, byte[] value,
                        StorageVersion storageVersion = default!) : this()
    { Update(key, version, value, storageVersion); }

    /// <summary>
    /// Only non-null arguments are applied, so Update(value: bytes) leaves Key and Version
    /// unchanged.
    /// </summary>
    public void Update(long? key = default, int? version = default, byte[] value = default!, StorageVersion storageVersion = default!)
    {
        if(key.HasValue)
            Key = key.Value;
        if(version.HasValue)    
            Version= version.Value; 
        if(value is not null)
            Value= value;
        if(storageVersion is not null)
            StorageVersion = storageVersion;
    }
}

public class StoragePairConfiguration : IEntityTypeConfiguration<StoragePair>
{
    public void Configure(EntityTypeBuilder<StoragePair> entity)
    {
        entity.HasKey(e => e.Id)
            .HasName("PK_dbo.StoragePairs");

        entity.ToTable("StoragePairs", "dbo");

        // Rejects a second value for the same key within the same version.
        entity.HasIndex(e => new { e.Key, e.Version }, "StoragePairs_IX_Key_Version")
            .IsUnique();

        entity.HasIndex(e => e.Version, "StoragePairs_IX_Version");

        entity.HasOne(d => d.StorageVersion)
            .WithMany(e => e.StoragePairs)
            .HasForeignKey(d => d.Version)
            .HasConstraintName("FK_dbo.StoragePairs_dbo.StorageVersionManagers_Version");
    }
}

public static class StoragePairExt
{
    public static bool IsChanged(this StoragePair storagePair, byte[] bytes) 
        => IsChanged(storagePair.Value, bytes);

    /// <summary>
    /// Returns false when both arrays are null or both hold the same bytes in the same order, and
    /// true otherwise. For example, [1,2] against [1,2] is false, [1,2] against [1,3] is true, and
    /// null against an empty array is true.
    /// </summary>
    public static bool IsChanged(this byte[] value, byte[] bytes)
        => value is not null
            ? bytes is null || value.SequenceEqual(bytes) == false
            : bytes is not null;
}
