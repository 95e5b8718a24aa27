/*
 * Wraps a Dictionary and reports changes: the indexer's setter raises PropertyChanged for that
 * key's indexer path plus a Reset CollectionChanged, while Remove and Clear raise only the Reset.
 * Both Add overloads go through the setter, and reads pass straight to the inner dictionary.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

namespace OfficerReports.Helpers;

/// <summary>
/// A dictionary that tells bindings when a value changes, so XAML can bind TwoWay to an entry
/// such as IsValid[Email].
/// </summary>
public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyPropertyChanged, INotifyCollectionChanged
{
    private readonly Dictionary<TKey, TValue> _items = new();

    public event PropertyChangedEventHandler PropertyChanged;
    public event NotifyCollectionChangedEventHandler CollectionChanged;

    public TValue this[TKey key]
    {
        // A missing key gives default, such as false for bool, instead of throwing.
        get => _items.TryGetValue(key, out var value) ? value : default;
        set
        {
            _items[key] = value;
            // The name is the indexer path, so the key Email gives "Item[Email]".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs($"Item[{key}]"));
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    public ICollection<TKey> Keys => _items.Keys;
    public ICollection<TValue> Values => _items.Values;
    public int Count => _items.Count;
    public bool IsReadOnly => false;

    /// <summary>
    /// A duplicate key overwrites its value instead of throwing.
    /// </summary>
    public void Add(TKey key, TValue value) => this[key] = value;
    public void Add(KeyValuePair<TKey, TValue> item) => this[item.Key] = item.Value;
    public bool ContainsKey(TKey key) => _items.ContainsKey(key);
    public bool Contains(KeyValuePair<TKey, TValue> item) => ((IDictionary<TKey, TValue>)_items).Contains(item);
    public bool TryGetValue(TKey key, out TValue value) => _items.TryGetValue(key, out value);
    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((IDictionary<TKey, TValue>)_items).CopyTo(array, arrayIndex);

    public bool Remove(TKey key)
    {
        var removed = _items.Remove(key);
        // An absent key raises nothing.
        if (removed)
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        return removed;
    }

    /// <summary>
    /// Removes only when both the key and the value match.
    /// </summary>
    public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

    public void Clear()
    {
        _items.Clear();
        // Raises Reset even when the dictionary was already empty.
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
}
