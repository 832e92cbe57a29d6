/*
 * List-like wrapper that stores each element as a byte array produced by BufferBite and converts
 * it back on every read. Add, Insert and the indexer setter go through Encrypt, while the indexer
 * getter, the enumerator and ToArray go through DeEncrypt. Only int, float, long and short have a
 * conversion.
 */
using System.Collections;
using System.Collections.Generic;

public class EncryptedList<T>
{
    /// <summary>
    /// Public, so entries written here directly skip Encrypt and must already be in the form
    /// DeEncrypt expects for T.
    /// </summary>
    public List<byte[]> buffer = new List<byte[]>();

    public int Count
    {
        get
        {
            return buffer.Count;
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        if(buffer != null)
        {
            for (int i = 0; i < buffer.Count; ++i)
                yield return this[i];
        }
    }

    protected object DeEncrypt(byte[] data)
    {
        // The branch is chosen by T, not by the bytes, so data must have been written for the same
        // T; any other T yields null, which the (T) cast in callers turns into an exception for
        // value types.
        if(typeof(T)==typeof(int))
        {
            return BufferBite.DebiteInt(data);
        }
        if (typeof(T) == typeof(float))
        {
            return BufferBite.DebiteFloat(data);
        }
        if (typeof(T) == typeof(long))
        {
            return BufferBite.DebiteLong(data);
        }
        if (typeof(T) == typeof(short))
        {
            return BufferBite.DebiteShort(data);
        }
        return null;
    }

    protected byte[] Encrypt(object data)
    {
        // The branch follows the runtime type of the boxed value; int and short are widened to
        // long and use the long encoding, float has its own, and any other type is stored as null.
        if(data is int)
        {
            return BufferBite.Bite((long)(int)data);
        }
        if (data is float)
        {
            return BufferBite.Bite((float)data);
        }
        if (data is long)
        {
            return BufferBite.Bite((long)data);
        }
        if (data is short)
        {
            return BufferBite.Bite((long)(short)data);
        }
        return null;
    }

    public T this[int i]
    {
        get
        {
            return (T)DeEncrypt(buffer[i]);
        }
        set
        {
            buffer[i] = Encrypt(value);
        }
    }

    public void Clear()
    {
        buffer.Clear();
    }

    public void Add(T item)
    {
        buffer.Add(Encrypt(item));
    }

    public void Insert(int index, T item)
    {
        buffer.Insert(index, Encrypt(item));
    }

    public void RemoveAt(int index)
    {
        buffer.RemoveAt(index);
    }

    public T[] ToArray()
    {
        T[] array = new T[buffer.Count];
        for(int i = 0; i < buffer.Count; ++i)
        {
            array[i] = (T)DeEncrypt(buffer[i]);
        }
        return array;
    }
}
