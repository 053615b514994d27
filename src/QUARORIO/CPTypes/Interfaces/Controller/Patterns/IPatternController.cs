/*
 * Drives a pattern editing dialog: it holds the pattern name, selectable expressions, a
 * custom-expression flag and file combinations, and exposes an error observer for the pattern.
 * Callers validate the name and files, test the pattern, and save or remove it; operations that
 * change state return an IQuarorioResult.
 */
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Types;
using QUARORIO.UIErrorUpdater;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces.Controller.Patterns
{
    public interface IPatternController : IDialogController
    {
        #region Properties

        string PatternName { get; set; }
        ErrorObserver<Pattern> PatternErrorObserver { get; }
        List<IComboItem> PatternExpressions { get; }
        void SetSelectedExpression(IComboItem item);
        Guid PatternId { get; }
        bool IsCustomExpression { get; set; }
        string DefaultTestFolder { get; }
        /// <summary>
        /// Each inner list holds one file combination; AddCombination takes one as a string array.
        /// </summary>
        List<List<string>> FileCombinations { get; }
        Pattern Pattern { get; }
        #endregion

        #region Methods

        IQuarorioResult AddCombination(String[] files);
        /// <summary>
        /// Takes results of the kind TestPattern returns and gives back the names it did not
        /// recognize.
        /// </summary>
        List<String> CheckForUnrecognizedFiles(List<TestPatternResult> res);
        IQuarorioResult RemoveFiles(List<String> files);
        IQuarorioResult RemovePattern();
        void UpdateAndValidatePattern();
        void ValidatePatternName();
        bool ValidateLoadedFiles(bool isListEmpty);
        List<TestPatternResult> TestPattern();
        IQuarorioResult SavePattern();
        void ClearMessages();
        void ClearFileCombinations();
        void GenerateExamples();

        #endregion
    }
}
