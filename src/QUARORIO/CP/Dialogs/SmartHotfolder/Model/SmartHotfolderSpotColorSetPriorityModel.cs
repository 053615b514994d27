/*
 * Holds the spot color sets for a priority dialog, copying the incoming sets into a sortable
 * binding list and renumbering them from 1 in their existing priority order.
 */
using QUARORIO.CPTypes.Classes;
using System.Collections.Generic;
using System.Linq;
using BasicTypes.Binding;

namespace QUARORIO.CP.Dialogs.SmartHotfolder.Model
{
    public class SmartHotfolderSpotColorSetPriorityModel
    {
        public SmartHotfolderSpotColorSetPriorityModel()
        {
            SpotColorSetItems = new SortableBindingList<SmartHotfolderRuleDetailSpotSetEntity>();
        }

        public SmartHotfolderSpotColorSetPriorityModel(IList<SmartHotfolderRuleDetailSpotSetEntity> data) : this()
        {
            // Sets are taken in ascending Priority, and each copy gets the list count plus one, so
            // priorities 5, 2, 9 become 2, 1, 3.
            foreach (var item in data.OrderBy(x => x.Priority))
            {
                // New entities are added rather than the inputs, and every copy is marked Active
                // whatever its source value.
                this.SpotColorSetItems.Add(new SmartHotfolderRuleDetailSpotSetEntity()
                {
                    Active = true,
                    Name = item.Name,
                    Priority = this.SpotColorSetItems.Count + 1
                });
            }
        }

        public SmartHotfolderSpotColorSetPriorityModel(IList<SmartHotfolderRuleDetailSpotSetEntity> data, bool isOwnerSortable, bool isEnabled)
            : this (data)
        {
            this.IsOwnerSortable = isOwnerSortable;
            this.IsEnabled = isEnabled;
            // -1 means nothing is selected.
            this.SelectedIndex = -1;
        }

        public SortableBindingList<SmartHotfolderRuleDetailSpotSetEntity> SpotColorSetItems { get; set; }

        public bool IsOwnerSortable { get; set; }

        public bool IsEnabled { get; set; }

        public int SelectedIndex { get; set; }
    }
}
