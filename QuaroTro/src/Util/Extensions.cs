/*
 * Extension helpers that change UI-bound collections from any thread, plus a few small lookup, sum
 * and string helpers. Each public mutator checks whether it is already on the main thread. If it
 * is, it calls a private "CheckedThread" worker directly. If not, it queues that worker through
 * Device.BeginInvokeOnMainThread, or awaits Device.InvokeOnMainThreadAsync in the Async variants.
 * The workers do the actual Add or Clear inside their own try/catch and record failures as New
 * Relic breadcrumbs, so callers never see the exception.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using FenraVex.Utilidades;
using Xamarin.Essentials;
using System.Collections.Generic;

namespace QuaroTro.Util
{
    public static class Extensions
    {
        /// <summary>
        /// Runs on the caller's thread. It optionally clears the collection, then adds the items
        /// one at a time, so each Add raises its own change notification. If an exception occurs,
        /// including one from a null Lista, it is recorded and swallowed. Any items added before
        /// the failure stay in the collection.
        /// </summary>
        private static void AddRangeCheckedThread<T, TItem>(this ObservableCollection<T> source, IEnumerable<TItem> Lista, bool Clear = false) where TItem : T
        {
            try
            {
                if (Clear)
                    source.Clear();
                foreach (TItem i in Lista)
                    source.Add(i);
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method AddRangeCheckedThread | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }
        /// <summary>
        /// Reads Xamarin.Essentials' MainThread.IsMainThread on every access. Nothing is cached, so
        /// the answer matches the thread that is running the check.
        /// </summary>
        private static bool isMainThread { get { return MainThread.IsMainThread; } }

        /// <summary>
        /// On the main thread the work runs before this method returns. Otherwise the work is only
        /// queued and this returns at once, so the caller cannot tell when the items arrive. Lista
        /// is enumerated only when the queued action runs, so a lazy query or a list changed in the
        /// meantime is read in its later state. This outer catch covers only the thread check and
        /// the queuing.
        /// </summary>
        public static void AddRangeSafe<T, TItem>(this ObservableCollection<T> source, IEnumerable<TItem> Lista, bool Clear = false) where TItem : T
        {
            try
            {
                if (isMainThread)
                {
                    AddRangeCheckedThread(source, Lista, Clear);
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    AddRangeCheckedThread(source, Lista, Clear);
                });
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method AddRangeSafe | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }

        public static void PrependRange<T, TItem>(this ObservableCollection<T> source, IEnumerable<TItem> lista) where TItem : T
        {
            // Copies the input first so that reversing does not change the caller's sequence. A
            // null lista throws here, and this method has no catch or main-thread marshalling.
            var listaReverse = lista.ToList();
            listaReverse.Reverse();
            // Inserting the reversed copy at index 0 keeps the original order at the front.
            // Example: source [x] and lista [a,b,c] reverse to [c,b,a], which inserts as [c,x],
            // then [b,c,x], then [a,b,c,x].
            foreach (var item in listaReverse)
                source.Insert(0, item);
        }

        /// <summary>
        /// Same dispatch as AddRangeSafe. Off the main thread the clear is only queued, so code
        /// right after this call may still see the old items.
        /// </summary>
        [Obsolete("Utilize ClearSafeAsync")]
        public static void ClearSafe<T>(this ObservableCollection<T> source)
        {
            try
            {
                if (isMainThread)
                {
                    source.ClearSafeCheckedThread();
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    source.ClearSafeCheckedThread();
                });
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method ClearSafe | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }
        /// <summary>
        /// Always goes through InvokeOnMainThreadAsync. The returned task finishes only after the
        /// clear has run, so awaiting it lets later steps rely on an empty collection. Failures are
        /// logged and not rethrown.
        /// </summary>
        public static async Task ClearSafeAsync<T>(this ObservableCollection<T> source)
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    source.ClearSafeCheckedThread();
                });
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method ClearSafeAsync | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }
        private static void ClearSafeCheckedThread<T>(this ObservableCollection<T> source)
        {
            try
            {
                // The null-conditional makes a null collection a no-op instead of an exception.
                source?.Clear();
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method ClearSafeCheckedThread | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }

        /// <summary>
        /// Queues the add when off the main thread, so the item may not be present yet when this
        /// returns.
        /// </summary>
        [Obsolete("Utilize AddSafeAsync.")]
        public static void AddSafe<T>(this ObservableCollection<T> source, T item)
        {

            try
            {
                if (isMainThread)
                {
                    source.AddSafeCheckedThread(item);
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    source.AddSafeCheckedThread(item);
                });
            }
            catch (Exception ex)
            {

                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method AddSafe | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }
        /// <summary>
        /// Awaiting this guarantees the item was handed to Add on the main thread before the caller
        /// continues.
        /// </summary>
        public static async Task AddSafeAsync<T>(this ObservableCollection<T> source, T item)
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    source.AddSafeCheckedThread(item);
                });
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method AddSafeAsync | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }

        private static void AddSafeCheckedThread<T>(this ObservableCollection<T> source, T item)
        { 
            try
            {
                // A null source throws here. The exception goes to TrateExcessao(false) and is
                // also recorded as a breadcrumb.
                source.Add(item);               
            }
            catch (Exception ex)
            {
                ex.TrateExcessao(false);
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method AddRange | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }
        /// <summary>
        /// Variant for any IList&lt;T&gt;, without the Clear option. If lista is null or an Add
        /// throws, the remaining items are skipped and the error is logged.
        /// </summary>
        private static void AddRangeCheckedThreadLista<T>(this IList<T> source, IEnumerable<T> lista)
        {
            try
            {
                foreach (var item in lista)
                    source.Add(item);
            }
            catch (Exception ex)
            {
                ex.TrateExcessao(false);
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method ClearSafeCheckedThread | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }

        /// <summary>
        /// Same pattern as AddRangeSafe but for IList&lt;T&gt;. Off the main thread, lista is
        /// enumerated later, when the queued action runs.
        /// </summary>
        [Obsolete("Utilize AddRangeAsync.")]
        public static void AddRange<T>(this IList<T> source, IEnumerable<T> lista)
        {
            try
            {
                if (isMainThread)
                {
                    source.AddRangeCheckedThreadLista(lista);
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    source.AddRangeCheckedThreadLista(lista);
                });
            }
            
            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method AddRange | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }
        /// <summary>
        /// Completes only after every item has been added on the main thread, or after a failure
        /// has been logged.
        /// </summary>
        public static async Task AddRangeAsync<T>(this IList<T> source, IEnumerable<T> lista)
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    source.AddRangeCheckedThreadLista(lista);
                });
            }

            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method AddRangeAsync | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }

        private static void AddRangeCheckedThreadParam<T>(this IList<T> source, params T[] itens)
        {
            try
            {
                // The null check sits inside the loop, so a null source quietly ignores all items
                // instead of throwing.
                foreach (var item in itens)
                    source?.Add(item);
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method AddRangeCheckedThreadParam | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }
        /// <summary>
        /// When the caller passes a T[], this params overload is chosen over the
        /// IEnumerable&lt;T&gt; one because the array matches exactly. Calling it with no arguments
        /// gives an empty array, which adds nothing.
        /// </summary>
        public static void AddRange<T>(this IList<T> source, params T[] itens)
        {
            try
            {
                if (isMainThread)
                {
                    source.AddRangeCheckedThreadParam(itens);
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    source.AddRangeCheckedThreadParam(itens);
                });
            }

            catch (Exception ex)
            {
                UtilNewRelic.RecordBreadCrumb($"Class Extencions.cs | Method AddRange | event catch : {ex.InnerException?.ToString()} - {ex.Message}");
            }
        }

        /// <summary>
        /// Works on non-generic sequences: items that are not of type T, including nulls, are
        /// skipped before the predicate is called. If nothing matches, default(T) is returned.
        /// </summary>
        public static T GetFirstOrDefault<T>(this System.Collections.IEnumerable source, Func<T, bool> predicate)
        {
            foreach (var item in source)
                if (item is T && predicate((T)item))
                    return (T)item;
            return default(T);
        }
        public static T GetFirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            // Stops at the first match. The predicate is not called for any later item.
            foreach (T item in source)
                if (predicate(item))
                    return item;
            return default(T);
        }

        /// <summary>
        /// Adds the projected values in a double that starts at 0, so an empty array gives 0. A
        /// null array throws.
        /// </summary>
        public static double Sum<T>(this T[] source, Func<T, double> funcSoma)
        {
            double total = 0;
            foreach (T item in source)
                total += funcSoma(item);
            return total;
        }

        /// <summary>
        /// Returns the last element, or default(T) when the array is null or has zero length.
        /// </summary>
        public static T LastOrDefault<T>(this T[] source) =>
            source != null && source.Length > 0 ? source[source.Length - 1] : default(T);

        /// <summary>
        /// Lower-cases with the current culture and then applies RemovaAcento, so strings that
        /// differ only in case or accents compare equal. A null str throws.
        /// </summary>
        public static string ToCompare(this string str) =>
            str.ToLower().RemovaAcento();

    }
}
