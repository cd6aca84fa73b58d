namespace Sellerix.Storage.DAL.Models
{
#nullable enable
  using System.ComponentModel.DataAnnotations;
  using System.ComponentModel.DataAnnotations.Schema;

  /// <summary>
  /// The Branch User class.
  /// </summary>
  public class BranchUser
  {
    /// <summary>
    /// The Branch id.
    /// </summary>
    [Key]
    public int BranchId { get; set; }

    /// <summary>
    /// The User id.
    /// </summary>
    [Key]
    public long UserId { get; set; }

    /// <summary>
    /// The Created value.
    /// </summary>
    public int Created { get; set; }

    /// <summary>
    /// The Branch.
    /// </summary>
    [ForeignKey(nameof(BranchId))]
    public virtual Branch? Branch { get; set; }

    /// <summary>
    /// Initializes a Branch User.
    /// </summary>
    public BranchUser()
    {
    }

    /// <summary>
    /// Initializes a Branch User.
    /// </summary>
    /// <param name="created">The Created.</param>
    /// <param name="branch">The Branch.</param>
    public BranchUser(
      int created,
      Branch? branch = default)
      : this()
    {
      // Both values go through Update, so a null branch leaves Branch unset rather than assigning
      // null; created is always non-null here and always stored.
      Update(created, branch);
    }

    /// <summary>
    /// Updates the Branch User.
    /// </summary>
    /// <param name="created">The Created.</param>
    /// <param name="branch">The Branch.</param>
    public void Update(
      int? created = default,
      Branch? branch = default)
    {
      // A null created means "not supplied" and keeps the current value, so Update cannot clear a
      // field.
      if (created != null)
      {
        Created = created.Value;
      }

      // Passing null keeps the existing Branch; there is no way to detach the branch through this
      // method.
      if (branch != null)
      {
        Branch = branch;
      }
    }
  }
}
