/*
 * Add through this type first drops front items until Count is below the limit. For example, with
 * limit 3, adding d to a,b,c gives b,c,d.
 */
using System.Collections.Generic;

public class FixedSizeList<T> : List<T>
{
    private int _limit = 100;
    public FixedSizeList(int limit)
    {
        _limit = limit;
    }

    public int limit      { get { return _limit; } }

    public new void Add(T item)
    {
        while (Count >= _limit)
        {
            RemoveAt(0);
        }
        base.Add(item);
    }
}
