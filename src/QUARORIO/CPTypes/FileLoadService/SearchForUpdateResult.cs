/*
 * Holds the outcome of an update search: an action result, the items to offer in a selection
 * dialog, and an error message.
 */
using System.Collections.Generic;

namespace QUARORIO.CPTypes.FileLoadService
{
    public class SearchForUpdateResult
    {
        public SearchForUpdateResult()
        {
            Items = new List<SelectUpdatesDialogItem>();
        }

        /// <summary>
        /// Chaining to this() keeps Items an empty list, not null, when only an error is reported.
        /// </summary>
        public SearchForUpdateResult(string errorMessage) : this()
        {
            ErrorMessage = errorMessage;
        }

        public ActionResult ActionResult { get; set; }

        public List<SelectUpdatesDialogItem> Items { get; set; }

        public string ErrorMessage { get; set; }
    }
}
