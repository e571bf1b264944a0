/*
 * One row per user and window holding its last location and size; Email and WindowCode together
 * form the composite key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TelsaLor.Client.DataLayer.Configuration.Model
{
    public class WindowPosition
    {
        [Key, Column(Order = 0)]
        [StringLength(200)]
        public string Email { get; set; }

        /// <summary>
        /// The database does not generate this key part, so the code must set each window code
        /// before saving.
        /// </summary>
        [Key, Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int WindowCode { get; set; }

        public int LocationX { get; set; }

        public int LocationY { get; set; }

        public int SizeWidth { get; set; }

        public int SizeHeight { get; set; }
    }
}
