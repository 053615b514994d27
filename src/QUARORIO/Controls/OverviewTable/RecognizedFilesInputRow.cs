/*
 * An InputRow for recognized files with the same event rules as NotRecognizedFilesInputRow. Total
 * raises OnChange only on a real change. Caption is silent on its first assignment. InputID is set
 * without notification. InputGroupRow.GetRecognizedFilesInputRow finds this row by its type.
 */
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;
namespace QUARORIO.Controls.OverviewTable
{
    public class RecognizedFilesInputRow : InputRow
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
                // Equal totals raise nothing, unlike InputRow.Total, which raises on every set.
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
                // Stored silently; listeners are not told when the ID changes.
                _inputID = value;
            }
        }
    }
}
