using System.Collections.Generic;
using System.IO;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace CPTools.Pools.Updates
{
    /// <summary>
    /// Checks found updates before they are offered: an update whose referenced files are gone
    /// cannot be installed and is marked as an error.
    /// </summary>
    public class UpdateValidation : FileLoadServiceBase<UpdateValidation>
    {
        public UpdateValidation(IFileLoadServiceEnv env) : base(env)
        {
        }

        public void ValidateFoundUpdates(List<SelectUpdatesDialogItem> updates)
        {
            foreach (var update in updates)
            {
                if (update.ReferencedFiles == null)
                    continue;
                var missing = update.ReferencedFiles.FindAll(f => !string.IsNullOrEmpty(f) && !File.Exists(f));
                if (missing.Count == 0)
                    continue;
                update.UpdateType = EntityUpdateType.Error;
                update.ErrorMessage = "Missing file(s): " + string.Join(", ", missing.ConvertAll(Path.GetFileName));
                _env.EntityUpdateItemPool.UpdateEntityUpdateItemPool(update);
            }
        }
    }
}
