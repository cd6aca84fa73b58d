/*
 * Holds one storage branch record with a name, tags, an active flag and integer creation and
 * deletion values; the full constructor delegates to Update.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Sellerix.Storage.DAL.Models
{
    public class StorageBranch
    {
        [Key]
        public long Id { get; set; }
        public string Name { get; set; }
        public string Tags { get; set; }
        public bool IsActive { get; set; }
        public int CreatedAt { get; set; }
        public int? DeletedAt { get; set; }

        public StorageBranch() { }
        /// <summary>
        /// A null name, tags or deletedAt leaves that property null.
        /// </summary>
        public StorageBranch(string name, string tags, bool isActive, int createdAt, int? deletedAt) : this() => Update(name, tags, isActive, createdAt, deletedAt);

        /// <summary>
        /// Null arguments keep current values, so callers pass only changes; DeletedAt therefore
        /// cannot be reset to null here.
        /// </summary>
        public void Update(string name = null, string tags = null, bool? isActive = null, int? createdAt = null, int? deletedAt = null)
        {
            if (name != null) Name = name;
            if (tags != null) Tags = tags;
            if (isActive != null) IsActive = isActive.Value;
            if (createdAt != null) CreatedAt = createdAt.Value;
            if (deletedAt != null) DeletedAt = deletedAt.Value;
        }
    }
}
