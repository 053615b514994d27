/*
 * Builds and edits an ordered list of spot color sets for a dialog, where each set's Priority runs
 * from 1 to N without gaps. The constructor fills the model from the rule's sets, kept in their
 * priority order when they still exist among all sets, followed by the remaining sets as inactive
 * entries. Move buttons and activate-all or deactivate-all edits end by passing the model back to
 * the view, as Init does. Gradation edits only change the model.
 */
using System.Collections.Generic;
using System.Linq;

using QUARORIO.Controls;
using QUARORIO.CP.Dialogs.SmartHotfolder.Model;
using QUARORIO.CP.Dialogs.SmartHotfolder.View;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CP.Dialogs.SmartHotfolder.Controller
{
  public class SmartHotfolderSpotColorSetPriorityController : ISmartHotfolderSpotColorSetPriorityController
  {
    private SmartHotfolderSpotColorSetPriorityModel _model;
    private readonly SmartHotfolderSpotColorSetPriorityDlg _view;

    public SmartHotfolderSpotColorSetPriorityController (List< SmartHotfolderRuleDetailSpotSetEntity> allSpotSets, List<SmartHotfolderRuleDetailSpotSetEntity> spotSetsFromRule, SmartHotfolderSpotColorSetPriorityDlg view)
    {
      _view = view;
      PopulateModel(allSpotSets, spotSetsFromRule);
    }

    /// <summary>
    /// Finds the model entry by Priority - 1, so it relies on the entry with priority p sitting at
    /// list index p - 1.
    /// </summary>
    public void UpdateModelFromViewWithGradation(object rowItem)
    {
      if (rowItem == null)
        return;

      SmartHotfolderRuleDetailSpotSetEntity item = rowItem as SmartHotfolderRuleDetailSpotSetEntity;

      if (item == null)
        return;

      _model.SpotColorSetItems[item.Priority - 1].Gradation = item.Gradation;
    }


    public void UpdateModelFromView(object rowItem, QUARORIOCustomTablePosButtonEventArgs e)
    {
      if (rowItem == null)
        return;

      SmartHotfolderRuleDetailSpotSetEntity item = rowItem as SmartHotfolderRuleDetailSpotSetEntity;

      if (item == null || e == null)
        return;

      QUARORIOCustomTablePosButtonEventArgs.PosButton tableButton = e.PositionButton;

      // In descending order the rows are shown reversed, so top and bottom, and up and down, are
      // swapped to act on priorities.
      if (_view.SortOrder == System.Windows.Forms.SortOrder.Descending)
      {
        if (tableButton == QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop)
        {
          tableButton = QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom;
        }
        else if (tableButton == QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom)
        {
          tableButton = QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop;
        }
        else if (tableButton == QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp)
        {
          tableButton = QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown;
        }
        else if (tableButton == QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown)
        {
          tableButton = QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp;
        }
      }

      // Example for the descending mapping: with 5 items, row 0 is index 4.
      int itemOldPosition = item.Priority;
      // Works on the list index in priority order, which is the row order once the view sorts by
      // ascending priority again.
      int selectedIndex = _view.SortOrder == System.Windows.Forms.SortOrder.Descending
        ? _model.SpotColorSetItems.Count - 1 - e.RowIndex
        : e.RowIndex;

      switch (tableButton)
      {
        case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop:
          item.Priority = 1;
          selectedIndex = 0;
          break;
        case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom:
          item.Priority = _model.SpotColorSetItems.Count;
          selectedIndex = _model.SpotColorSetItems.Count - 1;
          break;
        case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp:
          item.Priority = item.Priority - 1;
          selectedIndex--;
          break;
        case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown:
          item.Priority = item.Priority + 1;
          selectedIndex++;
          break;
      }

      // Shifts the entries between the new and old priority by one to close the gap; the moved
      // item's old slot lies outside the range, so only the other entries change. Example: Up on
      // priority 3 makes it 2 and gives the entry at index 1 priority 3; Top on priority 4
      // renumbers indexes 0 to 2 as 2 to 4.
      switch (tableButton)
      {
        case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp:
        case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop:
          for (int i = item.Priority; i < itemOldPosition; i++)
          {
            _model.SpotColorSetItems[i-1].Priority = i + 1;
          }
          break;
        case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown:
        case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom:
          for (int i = item.Priority; i > itemOldPosition; i--)
          {
            _model.SpotColorSetItems[i-1].Priority = i - 1;
          }
          break;
      }

      _model.SelectedIndex = selectedIndex;

      _view.UpdateViewFromModel(_model);
    }

    public void UpdateModelFromView(GroupedSpotSetItemActivationType groupedActivationType)
    {
      // Other activation types change nothing but still refresh the view.
      switch (groupedActivationType)
      {
        case GroupedSpotSetItemActivationType.ActivateAll:
          foreach (SmartHotfolderRuleDetailSpotSetEntity item in _model.SpotColorSetItems)
          {
            item.Active = true;
          }
          break;
        case GroupedSpotSetItemActivationType.DeactivateAll:
          foreach (SmartHotfolderRuleDetailSpotSetEntity item in _model.SpotColorSetItems)
          {
            item.Active = false;
          }
          break;
      }

      _view.UpdateViewFromModel(_model);
    }

    public SmartHotfolderSpotColorSetPriorityModel Model
    {
      get { return _model; }
    }

    /// <summary>
    /// Shows the model built by the constructor; the view is not updated from the model before this
    /// is called.
    /// </summary>
    public void Init()
    {
      _view.UpdateViewFromModel(_model);
    }

    private void PopulateModel(List<SmartHotfolderRuleDetailSpotSetEntity> allSpotSets, List<SmartHotfolderRuleDetailSpotSetEntity> spotSetsFromRule)
    {
      // When the rule has sets, they come first in their stored priority order. Only those whose
      // Name also appears in allSpotSets are kept, and each match is removed from the caller's
      // list so it is not added again as a leftover.
      if (spotSetsFromRule != null && spotSetsFromRule.Count > 0)
      {
        _model = new SmartHotfolderSpotColorSetPriorityModel();
        int priorityIndex = 1;

        foreach (SmartHotfolderRuleDetailSpotSetEntity item in spotSetsFromRule.OrderBy(spotSet => spotSet.Priority))
        {
          var spotSetExists = allSpotSets.FirstOrDefault(x => x.Name == item.Name);
          if (spotSetExists != null)
          {
            _model.SpotColorSetItems.Add(new SmartHotfolderRuleDetailSpotSetEntity()
            {
              Active = item.Active,
              Priority = priorityIndex,
              Name = item.Name,
              Gradation = item.Gradation
            });
            allSpotSets.Remove(spotSetExists);
          }
          // Incremented even for unmatched rule sets, which leaves gaps that the renumbering below
          // closes.
          priorityIndex++;
        }

        if (allSpotSets.Count > 0)
        {
          // The remaining sets are appended as inactive entries, without a Gradation value.
          foreach (SmartHotfolderRuleDetailSpotSetEntity item in allSpotSets)
          {
            _model.SpotColorSetItems.Add(new SmartHotfolderRuleDetailSpotSetEntity()
            {
              Active = false,
              Priority = priorityIndex,
              Name = item.Name
            });
            priorityIndex++;
          }
        }

        // Example: rule sets A, B and C, with B missing, plus leftover D get priorities 1, 3 and
        // 4, and are renumbered 1, 2 and 3.
        int index = 1;
        foreach (var item in _model.SpotColorSetItems.OrderBy(x => x.Priority))
        {
          if (item.Priority != index)
          {
            item.Priority = index;
          }
          index++;
        }
      }
      else
      {
        // Without rule sets, every available set is listed, and all of them are inactive.
        _model = new SmartHotfolderSpotColorSetPriorityModel(allSpotSets);
        foreach (SmartHotfolderRuleDetailSpotSetEntity item in _model.SpotColorSetItems)
        {
          item.Active = false;
        }
      }

      _model.IsOwnerSortable = true;
      _model.SelectedIndex = -1;
      _model.IsEnabled = true;
    }

  }
}
