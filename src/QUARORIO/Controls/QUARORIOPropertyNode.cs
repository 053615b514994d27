using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Node of a <see cref="QUARORIOTreeViewProperty"/>: a group or one of its items, with its
    /// text, check state or text value.
    /// </summary>
    public class QUARORIOPropertyNode
    {
        private readonly List<QUARORIOPropertyNode> _childList = new List<QUARORIOPropertyNode>();

        /// <summary>
        /// Initializes a new instance of the <see cref="QUARORIOPropertyNode"/> class.
        /// </summary>
        /// <param name="style">How the node is shown and edited.</param>
        /// <param name="labelContentType">The label content the node stands for.</param>
        /// <param name="text">The text shown.</param>
        /// <param name="id">The identifier reported in the events.</param>
        /// <param name="textValue">The text value of an editable node.</param>
        /// <param name="checkValue">The check state of a check box node.</param>
        public QUARORIOPropertyNode(NodeStyle style, LabelContentType labelContentType, string text, string id, string textValue, CheckState checkValue)
        {
            Style = style;
            LabelContentType = labelContentType;
            Text = text;
            ID = id;
            TextValue = textValue ?? string.Empty;
            CheckValue = checkValue;
        }

        /// <summary>Gets how the node is shown and edited.</summary>
        public NodeStyle Style { get; private set; }

        /// <summary>Gets the label content the node stands for.</summary>
        public LabelContentType LabelContentType { get; private set; }

        /// <summary>Gets or sets the text shown.</summary>
        public string Text { get; private set; }

        /// <summary>Gets the identifier reported in the events.</summary>
        public string ID { get; private set; }

        /// <summary>Gets or sets the text value of an editable node.</summary>
        public string TextValue { get; set; }

        /// <summary>Gets or sets the check state of a check box node.</summary>
        public CheckState CheckValue { get; set; }

        /// <summary>Gets or sets whether the node cannot be changed.</summary>
        public bool Disabled { get; set; }

        /// <summary>Gets or sets the position of the node among its siblings (when not sorted alphabetically).</summary>
        public int Priority { get; set; }

        /// <summary>Gets the child nodes.</summary>
        public List<QUARORIOPropertyNode> ChildList
        {
            get { return _childList; }
        }
    }
}
