/*
 * A growable array-backed list. Add writes at index size and, when the array is full, grows it
 * through EnsureCapacity and the Capacity setter, which copies the first size items into a new
 * array. Slots from size up to items.Length hold no live items.
 */
using System;

public class QTQuickList<T>
{
    public T[] items;
    public int size;
    public int Capacity
    {
        get
        {
            return this.items.Length;
        }
        set
        {
            if (value != this.items.Length)
            {
                // A request below size is ignored, so shrinking never drops stored items.
                if (value < this.size)
                {
                    return;
                }
                if (value > 0)
                {
                    T[] array = new T[value];
                    if (this.size > 0)
                        Array.Copy(this.items, 0, array, 0, this.size);
                    this.items = array;
                    return;
                }
                this.items = QTQuickList<T>._emptyArray;
            }
        }
    }
    public QTQuickList()
    {
		this.items = QTQuickList<T>._emptyArray;
	}

	private static T[] _emptyArray = new T [0];

	public QTQuickList(int capacity)
	{
		this.items = QTQuickList<T>._emptyArray;
		this.Capacity = capacity;
		this.size = 0;
	}

	public void Add(T t)
	{
		if (this.size == this.items.Length)
		{
			this.EnsureCapacity(this.size + 1);
		}
		this.items[this.size++] = t;
	}

	private void EnsureCapacity(int min)
	{
		if (this.items.Length < min)
		{
			// Growth goes 0 to 4, then doubles: 4, 8, 16. The min value wins if it is larger.
			int num = (this.items.Length == 0) ? 4 : (this.items.Length * 2);
			if (num < min)
			{
				num = min;
			}
			this.Capacity = num;
		}
	}

	public int Count
	{
		get
		{
			return this.size;
		}
	}

	public void Clear()
	{
		if (this.size > 0)
		{
			// Resets the used slots to default so they drop their references; the array length
			// stays for reuse.
			Array.Clear(this.items, 0, this.size);
			this.size = 0;
		}
	}
}
