/*
 * Stores one catalog entry parsed from the label-type XML: its show, content, group and category
 * types, default visibility, display names, dynamic flag, numeric priority and limits, and format
 * string. All fields are readonly and set only by the constructor, so an entry cannot change once
 * built; Label copies entries into LabelElement instances rather than editing them.
 */
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Caching.JobElements
{
    public class LabelElementConst
    {
        public readonly LabelShowType Show;

        public readonly LabelContentType Content;

        public readonly LabelGroupType Group;

        public readonly LabelCategoryType Category;

        public readonly bool Visible;

        public readonly string Name;

        public readonly string GroupName;

        public readonly bool IsDynamic;

        public readonly int Priority;

        public readonly int MinValue;

        public readonly int MaxValue;

        public readonly string Format;

        public LabelElementConst(LabelShowType show, LabelContentType content, LabelGroupType group, LabelCategoryType category, bool visible, string name, string groupName, bool isDynamic, int priority, int minValue, int maxValue, string format)
        {
            Show = show;
            Content = content;
            Group = group;
            Category = category;
            Visible = visible;
            Name = name;
            GroupName = groupName;
            IsDynamic = isDynamic;
            Priority = priority;
            MinValue = minValue;
            MaxValue = maxValue;
            Format = format;
        }
    }
}
