/*
 * Keeps each column definition's index equal to its position in the list and registers or
 * unregisters definitions as logical children of the owning FuseTable. The index matters because
 * SetColumnIndex rebuilds an Auto column's shared size group name from it (for example
 * "TableColumn3"), so every mutation renumbers the items it could have shifted.
 */
using System.Collections.ObjectModel;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Represents a collection of FuseTableColumnDefinition objects.
    /// </summary>
    public class FuseTableColumnDefinitionCollection : Collection<FuseTableColumnDefinition>
    {
        private readonly FuseTable _owner;

        /// <summary>
        /// Initializes a new instance of the FuseTableColumnDefinitionCollection class.
        /// </summary>
        /// <param name="owner"></param>
        protected internal FuseTableColumnDefinitionCollection(FuseTable owner)
        {
            _owner = owner;
        }

        /// <summary/>
        protected override void SetItem(int index, FuseTableColumnDefinition item)
        {
            // The replaced definition is detached before the new one takes its slot; only the new
            // item needs a new index because no other position moves.
            var oldColumn = Items[index];
            _owner.RemoveDefinitionAsLogicalChild(oldColumn);

            base.SetItem(index, item);
            item.SetColumnIndex(index);
            _owner.AddDefinitionAsLogicalChild(item);
        }

        /// <summary/>
        protected override void InsertItem(int index, FuseTableColumnDefinition item)
        {
            base.InsertItem(index, item);
            // An insert at position 1 shifts every later item up by one, so items from the insert
            // point to the end are renumbered.
            for (var i = index; i < Count; ++i)
            {
                Items[i].SetColumnIndex(i);
            }

            _owner.AddDefinitionAsLogicalChild(item);
        }

        /// <summary/>
        protected override void RemoveItem(int index)
        {
            var node = Items[index];
            _owner.RemoveDefinitionAsLogicalChild(node);

            base.RemoveItem(index);
            // Items after the removed slot move down one, so their shared size group names are
            // renumbered.
            for (var i = index; i < Count; ++i)
            {
                Items[i].SetColumnIndex(i);
            }
        }

        /// <summary/>
        protected override void ClearItems()
        {
            // Definitions are detached before the list is emptied; they keep their old index
            // values.
            foreach (var item in Items)
            {
                _owner.RemoveDefinitionAsLogicalChild(item);
            }

            base.ClearItems();
        }
    }
}
