/*
 * A data fix applied to the project database (see BdlContext.FixDatabaseData). Kept out of the
 * Model namespace, where its name would hide System.Version.
 */
using System.ComponentModel.DataAnnotations;

namespace TelsaLor.Client.DataLayer
{
    public class Version
    {
        [Key]
        public int VersionId { get; set; }

        [StringLength(20)]
        public string DataVersion { get; set; }
    }
}
