using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.SDK.WizardFramework
{
    /// <summary>
    /// Walks a wizard through its steps. Each item keeps its next and previous links in the order
    /// they were made; NextStep and PreviousStep without a target follow the first one. NextStep
    /// on an item without a next link finishes the wizard. Every change of the current item raises
    /// WizardItemChanged, so the form can show the new page and set up its buttons.
    /// </summary>
    public class WizardController
    {
        private class WizardItem : IWizardItem
        {
            public WizardItem(Control page)
            {
                Page = page;
            }

            public Control Page { get; private set; }

            public WizardButtonContext BackButtonContext { get; set; }

            public WizardButtonContext NextButtonContext { get; set; }

            public WizardButtonContext CancelButtonContext { get; set; }

            public readonly List<IWizardItem> NextItems = new List<IWizardItem>();

            public readonly List<IWizardItem> PreviousItems = new List<IWizardItem>();
        }

        private readonly List<WizardItem> _items = new List<WizardItem>();
        private WizardItem _startItem;
        private WizardItem _currentItem;
        private IWizardItem _comeFrom;

        public event EventHandler<WizardItemEventArgs> WizardItemChanged;

        public event EventHandler<EventArgs> WizardFinished;

        public IWizardItem CurrentItem
        {
            get { return _currentItem; }
        }

        public IWizardItem CreateWizardItem(Control page)
        {
            return CreateWizardItem(page, false);
        }

        /// <summary>
        /// The start item is the one created with isStartItem set, else the first one created.
        /// </summary>
        public IWizardItem CreateWizardItem(Control page, bool isStartItem)
        {
            WizardItem item = new WizardItem(page);
            _items.Add(item);
            if (isStartItem || _startItem == null)
            {
                _startItem = item;
            }
            return item;
        }

        /// <summary>
        /// Links both ways: next becomes a next step of previous, and previous a previous step of
        /// next. A null side is left out.
        /// </summary>
        public void CreateWizardItemLinks(IWizardItem previous, IWizardItem next)
        {
            CreateNextItemLink(previous, next);
            CreatePreviousItemLink(next, previous);
        }

        public void CreateNextItemLink(IWizardItem item, IWizardItem next)
        {
            WizardItem wizardItem = item as WizardItem;
            if (wizardItem != null && next != null && !wizardItem.NextItems.Contains(next))
            {
                wizardItem.NextItems.Add(next);
            }
        }

        public void CreatePreviousItemLink(IWizardItem item, IWizardItem previous)
        {
            WizardItem wizardItem = item as WizardItem;
            if (wizardItem != null && previous != null && !wizardItem.PreviousItems.Contains(previous))
            {
                wizardItem.PreviousItems.Add(previous);
            }
        }

        public void StartWizard()
        {
            if (_startItem == null)
            {
                return;
            }
            _comeFrom = null;
            ChangeItem(_startItem);
        }

        /// <summary>
        /// Follows the current item's first next link; without one the wizard is finished.
        /// </summary>
        public void NextStep()
        {
            if (_currentItem == null)
            {
                return;
            }
            if (_currentItem.NextItems.Count == 0)
            {
                OnWizardFinished();
                return;
            }
            NextStep(_currentItem.NextItems[0]);
        }

        public void NextStep(IWizardItem nextItem)
        {
            WizardItem item = nextItem as WizardItem;
            if (item == null)
            {
                return;
            }
            _comeFrom = _currentItem;
            ChangeItem(item);
        }

        /// <summary>
        /// Goes back to the item the wizard came from when that is one of the previous links,
        /// else to the first previous link. Nothing happens without one.
        /// </summary>
        public void PreviousStep()
        {
            if (_currentItem == null || _currentItem.PreviousItems.Count == 0)
            {
                return;
            }
            IWizardItem previous = _currentItem.PreviousItems.Contains(_comeFrom) ? _comeFrom : _currentItem.PreviousItems[0];
            PreviousStep(previous);
        }

        public void PreviousStep(IWizardItem previousItem)
        {
            WizardItem item = previousItem as WizardItem;
            if (item == null)
            {
                return;
            }
            _comeFrom = _currentItem;
            ChangeItem(item);
        }

        private void ChangeItem(WizardItem item)
        {
            _currentItem = item;
            EventHandler<WizardItemEventArgs> handler = WizardItemChanged;
            if (handler != null)
            {
                handler(this, new WizardItemEventArgs(item));
            }
        }

        private void OnWizardFinished()
        {
            EventHandler<EventArgs> handler = WizardFinished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
