// Stand-in for NGUI's BetterList<T> (the NGUI UI asset is not available here): a growing array with a public buffer and item count (size).
using System.Collections.Generic;

public class BetterList<T>
{
    /// <summary>
    /// The items are buffer[0] to buffer[size - 1]; the array may be longer.
    /// </summary>
    public T[] buffer;

    public int size = 0;

    public T this[int i]
    {
        get
        {
            CheckIndex(i);
            return buffer[i];
        }
        set
        {
            CheckIndex(i);
            buffer[i] = value;
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; i++)
        {
            yield return buffer[i];
        }
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            T[] bigger = new T[buffer == null ? 32 : buffer.Length * 2];
            if (buffer != null)
            {
                System.Array.Copy(buffer, bigger, size);
            }

            buffer = bigger;
        }

        buffer[size++] = item;
    }

    /// <summary>
    /// Empties the list; the buffer is kept for reuse.
    /// </summary>
    public void Clear()
    {
        if (buffer != null)
        {
            System.Array.Clear(buffer, 0, size);
        }

        size = 0;
    }

    private void CheckIndex(int i)
    {
        if (i < 0 || i >= size)
        {
            throw new System.ArgumentOutOfRangeException("i", i, "BetterList index out of range (size " + size + ")");
        }
    }
}
