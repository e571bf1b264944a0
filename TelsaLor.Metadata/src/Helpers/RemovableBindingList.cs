/*
 * A BindingList that passes each item to BeforeRemove before RemoveItem deletes it.
 */
using System.ComponentModel;

namespace TelsaLor.Metadata.Helpers
{
    public class RemovableBindingList<T> : BindingList<T>
    {
        public delegate void removableBindingDelegate(T deletedItem);
        public event removableBindingDelegate BeforeRemove;

        protected override void RemoveItem(int index)
        {
            // Raised first, so handlers still find the item at its index.
            BeforeRemove?.Invoke(this[index]);
            base.RemoveItem(index);
        }
    }
}
