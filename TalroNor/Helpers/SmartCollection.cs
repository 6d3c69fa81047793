/*
 * ObservableCollection that edits its inner Items list directly, which raises no per-item events,
 * and then raises its own Count, Item[] and CollectionChanged notifications. A batch of changes
 * therefore reaches bound views as one Reset instead of one event per element, while the
 * single-item methods raise Add, Replace or Remove with the element and its index. Every public
 * method except RemoveAll catches exceptions, writes them to the console and returns, so a failure
 * partway through can leave items applied with no notification raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
    
namespace TalroNor.Helpers
{
    public class SmartCollection<T> : ObservableCollection<T>
    {
        public SmartCollection()
        {
        }

        public SmartCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public SmartCollection(List<T> list) : base(list)
        {
        }

        /// <summary>
        /// Appends in order. An empty range still raises all three notifications.
        /// </summary>
        public void AddRange(IEnumerable<T> range)
        {
            try
            {
                foreach (var item in range)
                {
                    Items.Add(item);
                }

                // These property names match those ObservableCollection raises itself. Reset
                // carries no items, so listeners reread the whole list.
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Clears and refills behind a single Reset, so listeners never see the empty state in
        /// between.
        /// </summary>
        public void ClearAndAddRange(IEnumerable<T> range)
        {
            try
            {
                Items.Clear();
                
                foreach (var item in range)
                {
                    Items.Add(item);
                }

                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// duplicateFunc tests the existing elements, not the new item, so the caller must close
        /// over the item it compares against. With acceptDuplicates false and a null duplicateFunc,
        /// Any throws, and the catch leaves the collection unchanged.
        /// </summary>
        public void AddWithNotify(T item, bool acceptDuplicates = true, Func<T, bool> duplicateFunc = null)
        {
            try
            {
                if (!acceptDuplicates && Items.Any(duplicateFunc))
                {
                    return;
                }
                Items.Add(item);
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }            
        }

        /// <summary>
        /// Upserts: the first element matching duplicateFunc is replaced at its position, otherwise
        /// the item is appended. A null duplicateFunc makes FirstOrDefault throw, so nothing
        /// changes.
        /// </summary>
        public void AddWithNotifyAndUpdate(T item, Func<T, bool> duplicateFunc = null)
        {
            try
            {
                var oldItem = Items.FirstOrDefault(duplicateFunc);
                if (oldItem == null)
                {
                    Items.Add(item);
                }
                else
                {
                    // A replace keeps Count unchanged, so only Item[] is raised. The early return
                    // skips the Add notifications below.
                    var atIndex = Items.IndexOf(oldItem);
                    Items[atIndex] = item;
                    OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, atIndex));
                    return;
                }

                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }            
        }

        /// <summary>
        /// Removes the first element matching duplicateFunc and raises Remove with that element and
        /// its former index. When nothing matches, there is no change and no event.
        /// </summary>
        public void RemoveWithNotify(T item, Func<T, bool> duplicateFunc = null)
        {
            try
            {   
                var oldItem = Items.FirstOrDefault(duplicateFunc);
                if (oldItem != null)
                {
                    var atIndex = Items.IndexOf(oldItem);
                    Items.RemoveAt(atIndex);
                    OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem, atIndex));
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }            
        }

        /// <summary>
        /// Clear on Items raises nothing, so listeners see only the one Reset raised by AddRange.
        /// </summary>
        public void Reset(IEnumerable<T> range)
        {
            try
            {
                Items.Clear();
                AddRange(range);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Raises Replace with the same object as both old and new at its current index. A view can
        /// then refresh that row after the item's own fields change, without the list changing.
        /// </summary>
        public void ReportItemChange(T item)
        {
            try
            {
                var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, IndexOf(item));
	            OnCollectionChanged(args);
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }
        
        public void ReportItemChange(T oldItem, T newItem, int atIndex)
        {
            try
            {
                // The slot is written before notifying. An out-of-range index throws here, is
                // logged, and raises no event. oldItem is only reported in the event and is not
                // checked against the slot.
                Items[atIndex] = newItem;
                var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, atIndex);
	            OnCollectionChanged(args);
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }
        
        /// <summary>
        /// Empties the list and raises one Reset plus Item[]. Unlike the other methods it has no
        /// catch, so exceptions reach the caller.
        /// </summary>
        public void RemoveAll()
        {
            // Removes from the end backwards, so each RemoveAt shifts no remaining elements.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                Items?.RemoveAt(i);
            }

            Items?.Clear();
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(args);
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }   
    }   
}
