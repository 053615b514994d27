/*
 * Keeps one Selector for every SelectableType value, created in the constructor, and hands it out
 * through four interface views. Subscribe, SubscribeItem, Publish and Query return the same
 * selector instance for a given type, so publishers and subscribers of that type share it. A type
 * with no entry, such as a value cast from an integer outside the enum, yields null.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Selection
{
    public class SelectionPool : ISelectionPool
    {
        #region Fields (1)


        Dictionary<SelectableType, Selector<SelectionItem>> _selectors;

        #endregion Fields
        #region Constructors (1)

        public SelectionPool()
        {
            CreateSelectors();
        }

        #endregion Constructors

        #region Methods (5)

        //Public Methods (5)
        public ISelectionSubscribe<SelectionItem> Subscribe(SelectableType t)
        {
            Selector<SelectionItem> value = null; 
                       if (_selectors.TryGetValue(t, out value))
            {
                return value;
            }
            return null;
        }

        public ISelectionSubscribeItem<SelectionItem> SubscribeItem(SelectableType t)
        {
            Selector<SelectionItem> value = null; 
            if (_selectors.TryGetValue(t, out value))
            {
                return value;
            }
            return null;
        }
        public ISelectionPublish<SelectionItem> Publish(SelectableType t)
        {
            Selector<SelectionItem> value = null; 
            if (_selectors.TryGetValue(t, out value))
            {
                return value;
            }
            return null;
        }

        public ISelectionQuery<SelectionItem> Query(SelectableType t)
        {
            Selector<SelectionItem> value = null;
            if (_selectors.TryGetValue(t, out value))
            {
                return value;
            }
            return null;
        }
        private void CreateSelectors()
        {
            _selectors = new Dictionary<SelectableType, Selector<SelectionItem>>();
            // Enum.GetValues yields one entry per enum member, so two members with the same
            // numeric value would make Add throw ArgumentException for the duplicate key.
            foreach (SelectableType _type in Enum.GetValues(typeof(SelectableType)))
            {
                Selector<SelectionItem> value = new Selector<SelectionItem>();

                _selectors.Add(_type, value);
            }
        }
        private void DeleteSelectors()
        {
            _selectors.Clear();
        }
        #endregion Methods
    }
}
