using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Boundaries
{
    /// <summary>
    /// Runs a dialog through the bundler's update cycle: when the bundler starts, the dialog is
    /// told it is processing; when a batch of updates ends, the changed elements are validated
    /// for their groups (their errors in the error pool replaced), the logged-in controls are
    /// updated, and after the last batch the dialog is told processing ended.
    /// </summary>
    public class UIFramework<ItemType> : IUIFramework<ItemType> where ItemType : class
    {
        private readonly IDialogController<ItemType> _controller;
        private readonly IValidatorFactory<ItemType> _validatorFactory;
        private IDialogAccess<ItemType> _dialog;
        // The groups of the errors each validator reported last: errors carry their own group,
        // not the update group that ran the validator, so they are replaced by these.
        private readonly Dictionary<Type, HashSet<UpdateGroup>> _reportedGroups = new Dictionary<Type, HashSet<UpdateGroup>>();

        public UIFramework(IDialogController<ItemType> controller, IValidatorFactory<ItemType> validatorFactory, IDialogAccess<ItemType> dialog)
        {
            _controller = controller;
            _validatorFactory = validatorFactory;
            _dialog = dialog;
        }

        public void StartProcessing()
        {
            if (_dialog != null)
            {
                _dialog.StartProcessing();
            }
        }

        public void EndUpdate(Dictionary<UpdateGroup, List<ItemType>> updateList, bool hasMoreUpdates)
        {
            if (updateList != null)
            {
                Validate(updateList);
                // With no error left the pool tells its observers so (a dialog enables Save).
                _controller.ErrorPool.Refresh();
                _controller.GUIUpdater.DoUpdates(updateList, null);
            }

            if (!hasMoreUpdates && _dialog != null)
            {
                _dialog.EndProcessing();
            }
        }

        /// <summary>
        /// Replaces the errors of every changed element for its group by what the group's
        /// validators report now.
        /// </summary>
        private void Validate(Dictionary<UpdateGroup, List<ItemType>> updateList)
        {
            if (_validatorFactory == null || _controller.ErrorPool == null)
            {
                return;
            }

            ItemType dataRoot = _controller.SelectionProvider.DataRoot;
            foreach (KeyValuePair<UpdateGroup, List<ItemType>> groupItems in updateList)
            {
                if (groupItems.Value == null)
                {
                    continue;
                }

                IList<IValidator<ItemType>> validators;
                try
                {
                    validators = _validatorFactory.GetValidators(dataRoot, groupItems.Key);
                }
                catch (Exception ex)
                {
                    Trace.TraceError("{0}: {1}: {2}", GetType().Name, "GetValidators", ex.Message);
                    continue;
                }

                if (validators == null)
                {
                    continue;
                }

                foreach (ItemType item in groupItems.Value)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    _controller.ErrorPool.RemoveErrors(item, groupItems.Key);
                    foreach (IValidator<ItemType> validator in validators)
                    {
                        try
                        {
                            HashSet<UpdateGroup> reported;
                            if (!_reportedGroups.TryGetValue(validator.GetType(), out reported))
                                _reportedGroups[validator.GetType()] = reported = new HashSet<UpdateGroup>();
                            foreach (UpdateGroup group in reported)
                                _controller.ErrorPool.RemoveErrors(item, group);
                            IList<IValidatorResult<ItemType>> results = new List<IValidatorResult<ItemType>>();
                            validator.Validate(item, ref results);
                            if (results == null)
                            {
                                continue;
                            }

                            foreach (IValidatorResult<ItemType> result in results)
                            {
                                if (result == null || result.errors == null)
                                {
                                    continue;
                                }

                                foreach (IError<ItemType> error in result.errors)
                                {
                                    _controller.ErrorPool.AddError(error);
                                    reported.Add(error.GroupID);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError("{0}: {1}: {2}", GetType().Name, "Validate", ex.Message);
                        }
                    }
                }
            }
        }

        public void CleanUp()
        {
            _dialog = null;
        }
    }
}
