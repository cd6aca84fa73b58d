/*
 * Holds display settings for one branch in dbo.BranchesOptions: a weight and two colour strings of
 * at most eight characters. The row shares its key with the branch, because BranchId is both
 * primary key and foreign key, giving a one-to-one link that Branch loads automatically.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;

namespace Sellerix.Storage.DAL.Models;

/// <summary>
/// Store and setup branch options
/// </summary>
public class BranchOptions
{
    public int BranchId { get; set; }
    /// <summary>
    /// A ushort, so the range is 0 to 65535.
    /// </summary>
    public ushort Weight { get; set; }

    [MaxLength(8)]
    public string ForegroundColor { get; set; } = null!;

    [MaxLength(8)]
    public string BackgroundColor { get; set; } = null!;


    public virtual Branch Branch { get; set; } = null!;

    public BranchOptions() { }
    /// <summary>
    /// Need for setup branch options
    /// </summary>
    /// <param name="branchId"></param>

    public BranchOptions(int branchId ) { BranchId = branchId; }

    public BranchOptions( int branchId, ushort weight, string foregroundColor, string backgroundColor,
                         Branch branch = default!) : this(branchId)
    {
        Update(weight, foregroundColor, backgroundColor, branch);
    }

    /// <summary>
    /// Comparing a string with default is a null check, so an empty string is still written while
    /// null is skipped. Because weight is nullable, Update(weight: 0) stores 0. This method does
    /// not check the eight-character limit on the colours.
    /// </summary>
    public void Update(ushort? weight = default, string foregroundColor = default!, string backgroundColor = default!, Branch branch = default!)
    {
        if(weight.HasValue)
            Weight= weight.Value;
        if (foregroundColor != default)
            ForegroundColor= foregroundColor;
        if (backgroundColor != default)
            BackgroundColor = backgroundColor;
        if (branch != default)
            Branch = branch;
    }
}
public class BranchOptionConfiguration : IEntityTypeConfiguration<BranchOptions>
{
    public void Configure(EntityTypeBuilder<BranchOptions> entity)
    {
        entity.ToTable("BranchesOptions", "dbo");

        entity.HasKey(e => e.BranchId);

        entity.HasOne(d => d.Branch)
            .WithOne(p => p.Options)
            .HasForeignKey<BranchOptions>(d => d.BranchId);
    }
}
