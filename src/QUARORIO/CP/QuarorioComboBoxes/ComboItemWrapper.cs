namespace QUARORIO.CP.QuarorioComboBoxes
{
    using System;
    using System.ComponentModel;

    using QUARORIO.CPTypes.Interfaces;

    /// <summary>
    /// One entry of the internal combo: the caller's item, the role it is shown in (MRU heading,
    /// MRU entry or normal item) and whether a separator is drawn below it. The same item may be
    /// shown twice (as MRU entry and as normal item), so each wrapper has its own UniqueId, which is
    /// the internal combo's value member. The wrapper is associated with its item, so the property
    /// descriptors of the caller's item type (its display and value members) read through it.
    /// </summary>
    class ComboItemWrapper
    {
        private readonly Guid _uniqueId = Guid.NewGuid();

        public ComboItemWrapper(IComboItem comboItem, ComboItemRole role)
        {
            ComboItem = comboItem;
            Role = role;
            if (comboItem != null)
            {
                TypeDescriptor.CreateAssociation(this, comboItem);
            }
        }

        public IComboItem ComboItem { get; private set; }

        public ComboItemRole Role { get; private set; }

        public bool HasSeparatorBelow { get; set; }

        public Guid UniqueId
        {
            get { return _uniqueId; }
        }

        public Guid ID
        {
            get { return ComboItem != null ? ComboItem.ID : Guid.Empty; }
        }

        public string Name
        {
            get { return ComboItem != null ? ComboItem.Name : string.Empty; }
        }

        public string Description
        {
            get { return ComboItem != null ? ComboItem.Description : string.Empty; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
