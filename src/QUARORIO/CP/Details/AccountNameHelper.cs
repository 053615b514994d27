using System;

namespace QUARORIO.CP.Details
{
    /// <summary>
    /// Owner text of the detail views for media, standards and spot colours.
    /// </summary>
    public static class AccountNameHelper
    {
        /// <summary>
        /// The account name of the user who created the item. Items without a creator (those that
        /// come with the printer files or were added by the administrator) and items without an
        /// account name show no owner.
        /// </summary>
        public static string CalculateAccount(string accountName, Guid creator)
        {
            if (creator == Guid.Empty || string.IsNullOrEmpty(accountName))
            {
                return string.Empty;
            }
            return accountName;
        }
    }
}
