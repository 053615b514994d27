using System;
using System.Windows.Forms;

namespace QUARORIO.CP.Definitions
{
    /// <summary>
    /// Creates a List-Item for the Summary Page
    /// </summary>
    public class ListItem : ListViewItem
    {
        /// <summary>
        /// Creates a List-Item by the given Text
        /// </summary>
        /// <param name="text"></param>
        public ListItem(String text)
            : base(text)
        {
        }

        /// <summary>
        /// Gets or sets the stored ParentDisplayName
        /// </summary>
        public String ParentName { get; set; }

        /// <summary>
        /// Gets or sets the Printers Version
        /// </summary>
        public String Version { get; set; }

        /// <summary>
        /// Gets or sets the Printers InstallationDate
        /// </summary>
        public DateTime InstallationDate { get; set; }
    }
}
