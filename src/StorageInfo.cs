/*
 * Stores text entries for a storage grid key in dbo.StorageInformation, told apart by a Type byte
 * and an Index byte. The three-part key allows up to 256 types times 256 indexes per grid key,
 * each with one text.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Sellerix.Storage.DAL.Models;

public class StorageInfo
{
    public long StorageGridKey { get; set; }
    public byte Type { get; set; }
    public byte Index { get; set; }
    public string Text { get; set; } = null!;

    public StorageInfo() { }

    // For find
    /// <summary>
    /// For find
    /// </summary>
    /// <param name="storageGridKey"></param>
    /// <param name="type"></param>
    /// <param name="index"></param>
    public StorageInfo(long storageGridKey, byte type, byte index) {
        StorageGridKey = storageGridKey;
        Type = type;
        Index = index;
    }

    public StorageInfo( long storageGridKey, byte type, byte index, string text) 
        : this(storageGridKey, type, index)
    { Update(text); }

    /// <summary>
    /// A null text is skipped, so an entity built with the three-argument constructor keeps Text
    /// unset.
    /// </summary>
    public void Update(string text = default!)
    {
        if (text != default)
            Text = text;
    }

}

public class StorageInfoConfiguration : IEntityTypeConfiguration<StorageInfo>
{
    public void Configure(EntityTypeBuilder<StorageInfo> entity)
    {
        entity.HasKey(e => new { e.StorageGridKey, e.Type, e.Index })
            .HasName("PK_dbo.StorageInfoes");

        entity.ToTable("StorageInformation", "dbo");

        // This unique index covers exactly the primary-key columns, so it adds no uniqueness rule
        // beyond the key.
        entity.HasIndex(e => new { e.StorageGridKey, e.Type, e.Index }, "StorageInfoes_StorageInfoes_IX_StorageGridKey")
            .IsUnique();
    }
}
