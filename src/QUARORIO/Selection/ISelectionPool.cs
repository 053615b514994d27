/*
 * A selection pool keyed by SelectableType. For each type it hands out four views over
 * SelectionItem: an event for all selection changes, handlers registered per item, a publisher
 * that changes the selection, and a query for the current state.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Selection
{
	/// <summary>
	/// Only Job is pinned to 0. The rest follow in order, so inserting a member renumbers every
	/// later one.
	/// </summary>
	public enum SelectableType
	{
		Job = 0,
		Image,
		Printer,
		Standard,
		HistoryJob,
		HistoryImage,
		Hotfolder,
		Workflow,
		CaliSet,
		Media,
		Nesting,
		Strip,
		SpotColorDetail,
		Binding,
		PrinterType,
		ArchivedJob,
		ArchivedImage,
		NestingTemplate,
		OutputPrinter,
		SpotColor,
		InputGroup,
		InputRow,
		Output,
		PrinterUIElementInDBTree,
		PrinterCaliUIElementInOutputTree,
		JobQueue,
		JobOrOutput
	}

	public interface ISelectionPool
	{
		ISelectionSubscribe<SelectionItem> Subscribe(SelectableType t);
		ISelectionSubscribeItem<SelectionItem> SubscribeItem(SelectableType t);
		ISelectionPublish<SelectionItem> Publish(SelectableType t);
		ISelectionQuery<SelectionItem> Query(SelectableType t);
	}

	public enum SelectionSource
	{
		FromPrinterQueue,
		FromJobList,
		FromDatabaseTab,
		FromOutputTab,
		Other,
		CZone
	}

	public interface ISelectionPublish<SelItemType>
	{
		/// <summary>
		/// deselectPrevious lets one call replace the whole selection, while isSelected chooses
		/// between selecting and deselecting the given items.
		/// </summary>
		void SetSelection(IList<SelItemType> itemList, bool isSelected, bool deselectPrevious);
		void SetSelection(SelItemType item, bool isSelected, bool deselectPrevious);
		void DeselectAll();
	}

	public interface ISelectionQuery<SelItemType>
	{
		/// <summary>
		/// Returns whether the given item is currently selected. IsEmpty answers whether no item is
		/// selected at all.
		/// </summary>
		bool GetSelection(SelItemType item);
		IEnumerable<SelItemType> SelectedItems { get;}
		bool IsEmpty { get; }
	}

	public interface ISelectionSubscribeItem<SelItemType>
	{
		/// <summary>
		/// Attaches a handler to one item instead of to the whole SelectableType.
		/// UnregisterItemSelectionHandler takes the same item and handler to detach it.
		/// </summary>
		void RegisterItemSelectionHandler(SelItemType item, EventHandler<SelectionEventArgs<SelItemType>> handler);
		void UnregisterItemSelectionHandler(SelItemType item, EventHandler<SelectionEventArgs<SelItemType>> handler);
	}

	public interface ISelectionSubscribe<SelItemType>
	{
		event EventHandler<SelectionEventArgs<SelItemType>> SelectionEvent;
	}
}
