using System;
using System.Collections.ObjectModel;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Represents a collection of <see cref="FuseTableCellDefinition"/> objects.
    /// </summary>
    public class FuseTableCellDefinitionCollection : Collection<FuseTableCellDefinition>
    {
        /// <summary>
        /// May be null, in which case changes notify no one.
        /// </summary>
        private readonly Action _changedCallback;

        /// <summary>
        /// Initializes a new instance of the <see cref="FuseTableCellDefinitionCollection"/> class.
        /// </summary>
        /// <param name="changedCallBack"> A callback method to call whenever this collection is changed. </param>
        protected internal FuseTableCellDefinitionCollection(Action changedCallBack)
        {
            _changedCallback = changedCallBack;
        }

        /// <summary>
        /// Sets the item at the provided index to the provided value.
        /// </summary>
        /// <param name="index"> Index to set item at. </param>
        /// <param name="item"> New value. </param>
        protected override void SetItem(int index, FuseTableCellDefinition item)
        {
            // The callback runs after the base change, so it sees the updated contents. If the
            // base call throws, for example on a bad index, the callback is not invoked.
            base.SetItem(index, item);
            OnCollectionChanged();
        }

        /// <summary>
        /// Inserts the given item into the collection at the given index.
        /// </summary>
        /// <param name="index"> Index to insert at. </param>
        /// <param name="item"> Item to insert. </param>
        protected override void InsertItem(int index, FuseTableCellDefinition item)
        {
            base.InsertItem(index, item);
            OnCollectionChanged();
        }

        /// <summary>
        /// Removes the item the given collection.
        /// </summary>
        /// <param name="index"> Index of item to remove. </param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnCollectionChanged();
        }

        /// <summary>
        /// Clears the contents of this collection.
        /// </summary>
        protected override void ClearItems()
        {
            // The callback fires even when the collection was already empty.
            base.ClearItems();
            OnCollectionChanged();
        }

        private void OnCollectionChanged()
        {
            _changedCallback?.Invoke();
        }
    }
}
