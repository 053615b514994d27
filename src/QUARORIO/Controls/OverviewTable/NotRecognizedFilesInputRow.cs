/*
 * An InputRow for not-recognized files that raises fewer change events than its base. Total raises
 * OnChange only when the new value differs from the old one. Caption keeps the base rule of
 * staying silent on the first assignment. InputID is stored without any event.
 * GetNotRecognizedFilesInputRow in InputGroupRow finds this row by type.
 */
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;
namespace QUARORIO.Controls.OverviewTable
{
    public class NotRecognizedFilesInputRow : InputRow
    {
        public override int Total
        {
            get
            {
                return _total;
            }
            set
            {
                var oldTotal = _total;
                _total = value;
                // Comparing before raising skips events for repeated equal totals, unlike
                // InputRow.Total.
                if (oldTotal != value)
                    OnChanged(new PropertyChangedEventArgs("Total", oldTotal, _total));
            }
        }

        public override string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                var oldCaption = _caption;
                _caption = value;
                if (oldCaption != null)
                    OnChanged(new PropertyChangedEventArgs("Caption", oldCaption, _caption));
            }
        }

        public override System.Guid InputID
        {
            get
            {
                return _inputID;
            }
            set
            {
                // No OnChange here, unlike InputRow.InputID.
                _inputID = value;
            }
        }
    }
}
