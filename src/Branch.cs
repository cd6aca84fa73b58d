/*
 * Models a branch as an EF Core entity in a parent-child tree, where ParentId points at another
 * Branch whose ChildrenBranches collects its children. Each branch links to its options, its
 * creator, role rows, game-user links and storage versions. The constructor passes every argument
 * to Update, so construction and later edits follow the same skip-if-null rules.
 * BranchConfiguration maps the table, the self-reference and the navigations that load
 * automatically.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Sellerix.Storage.DAL.Models.Enums;
using System.Collections.Generic;

namespace Sellerix.Storage.DAL.Models;

public class Branch
{
    public int Id { get;  set; }
    public BranchTypeEnum Type { get; set; }
    /// <summary>
    /// Null marks a branch with no parent. Update cannot set this back to null, because it skips
    /// null arguments.
    /// </summary>
    public int? ParentId { get; set; }
    public string Name { get; set; } = null!;
    public string? Tags { get; set; }
    public bool IsActive { get; set; }
    public int Created { get; set; }
    public int Updated { get; set; }

    /// <summary>
    /// Mapped one-to-one by BranchOptionConfiguration, where BranchOptions.BranchId is both the key
    /// and the foreign key to this branch.
    /// </summary>
    public virtual BranchOptions Options { get; set; }

    public virtual BranchCreator? BranchCreator { get; set; }
    public virtual Branch? ParentBranch { get; set; }

    public virtual ICollection<BranchVersion>? BranchVersions { get;  set; }

    public virtual ICollection<GameUserBranch>? GameUserBranches { get;  set; }
    /// <summary>
    /// Filled through the many-to-many mapping in StorageVersionConfiguration, which uses
    /// BranchVersion rows as the join entity.
    /// </summary>
    public virtual ICollection<StorageVersion>? Versions { get;  set; }
    public virtual ICollection<Branch>? ChildrenBranches { get;  set; }
    public virtual ICollection<ApplicationUserBranchRole>? ApplicationUserBranchRoles { get; set; }

    public Branch() { }

    /// <summary>
    /// Calls this() and then Update, so any optional argument left null keeps its default, which is
    /// null for the navigations.
    /// </summary>
    public Branch( int? parentId, string name, bool isActive, int created, int updated, string tags, BranchTypeEnum type,
                 Branch? parentBranch = default, BranchOptions? options = default,
                 ICollection<BranchVersion>? branchVersions = default, BranchCreator? branchCreator = default, ICollection<GameUserBranch>? gameUserBranches = default,
                 ICollection<StorageVersion>? versions = default, ICollection<Branch>? childrenBranches = default, ICollection<ApplicationUserBranchRole>? applicationUserBranchRoles = default)
        : this()
    {
        Update( parentId, name, isActive, created, updated, tags, type, parentBranch,
             options, branchVersions, branchCreator, gameUserBranches, versions, childrenBranches, applicationUserBranchRoles);
    }

    /// <summary>
    /// Each argument is applied only when it is non-null, so a partial call such as Update(name:
    /// "x") touches only Name. Nullable value types make false and 0 valid updates:
    /// Update(isActive: false) sets IsActive to false. Collections are replaced as a whole, not
    /// merged.
    /// </summary>
    public void Update(
               int? parentId = default, string? name = default, bool? isActive = default,
               int? created = default, int? updated = default, string? tags = default,
               BranchTypeEnum? type = default,
               Branch? parentBranch = default, BranchOptions? options = default, ICollection<BranchVersion>? branchVersions = default
        , BranchCreator? branchCreator = default, ICollection<GameUserBranch>? gameUserBranches = default, ICollection<StorageVersion>? versions = default, ICollection<Branch>? childrenBranches = default, ICollection<ApplicationUserBranchRole>? applicationUserBranchRoles = default)
    {
        if(parentId.HasValue)
            ParentId = parentId.Value;
        if(name is not null)
            Name = name;
        if (tags is not null)
            Tags = tags;

        if (isActive.HasValue)
            IsActive = isActive.Value;

        if(created.HasValue)
            Created = created.Value;
        if(updated.HasValue)
            Updated = updated.Value;
        if (parentBranch is not null)
            ParentBranch = parentBranch;
        if (options is not null)
            Options = options;


        if (branchVersions is not null)
            BranchVersions = branchVersions;

        if (branchCreator is not null)
            BranchCreator = branchCreator;

        if (gameUserBranches is not null)
            GameUserBranches = gameUserBranches;
        if (versions is not null)
            Versions = versions;
        if (childrenBranches is not null)
            ChildrenBranches = childrenBranches;

        if (applicationUserBranchRoles is not null)
            ApplicationUserBranchRoles = applicationUserBranchRoles;

        if (type.HasValue)
            Type = type.Value;
    }
}
public class BranchConfiguration : IEntityTypeConfiguration<Branch>
{
    public void Configure(EntityTypeBuilder<Branch> entity)
    {
        entity.HasKey(e => e.Id)
            .HasName("PK_dbo.Branches");

        entity.ToTable("Branches", "dbo");

        // AutoInclude makes EF Core load Options and BranchCreator with every Branch query unless
        // that query calls IgnoreAutoIncludes.
        entity.Navigation(e => e.Options).AutoInclude();
        entity.Navigation(e => e.BranchCreator).AutoInclude();


        // Serves lookups of a branch's children by their parent.
        entity.HasIndex(e => e.ParentId);

        // Self-referencing relationship: many branches share one parent through the ParentId
        // foreign key.
        entity.HasOne(d => d.ParentBranch)
            .WithMany(p => p.ChildrenBranches)
            .HasForeignKey(d => d.ParentId)
            .HasConstraintName("FK_dbo.Branches_dbo.Branches_ParentId");
    }
}
