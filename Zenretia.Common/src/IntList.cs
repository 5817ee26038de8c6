/*
 * Keeps a growable list of ints in an array that starts at 16 slots and doubles whenever it fills;
 * Add returns the index given to each value.
 */
using System;

internal class IntList
{
    int[] _items = new int[16];

    int _count;

    public int Count => _count;

    public int this[int index] => _items[index];

    public int Add(int m)
    {
        // At 16 stored items, the next Add copies them into a 32-slot array before writing.
        if (_count == _items.Length)
        {
            int[] sa;
            // 新建一个数组, 长度为原数组的两倍
            sa = new int[_count * 2];
            // 数组拷贝
            Array.Copy(_items, 0, sa, 0, _count);
            // 将新建数组赋值给变量
            _items = sa;
        }
        // 赋值
        _items[_count] = m;
        // 返回结果
        return _count++;
    }

    public int[] ToArray()
    {
        int[] m = new int[_count];
        Array.Copy(_items, 0, m, 0, _count);
        return m;
    }
}
