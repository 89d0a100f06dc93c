/*
 * Keeps highlight spans, each a start and end time, in a typed CollectionBase list. It has the
 * same indexer and the same Add, IndexOf, Insert, Remove and Contains wrappers as the other graph
 * lists, plus GetLast and RemoveLast, which work on the end of the list. None of the overridden
 * hooks validates an item.
 */
using System;
using System.Collections;

namespace norvetor
{
  public struct HighlightDataStruct
  {
    public long startTime;
    public long endTime;
    /// <summary>
    /// Sets both times to the one value, which gives a zero-length span; for example, new
    /// HighlightDataStruct(5) yields a span from 5 to 5.
    /// </summary>
    public HighlightDataStruct( long initialValues)
    {
      startTime = initialValues;
      endTime = initialValues;
    }
  }

  public class HighlightData : CollectionBase
  {
    public HighlightDataStruct this[int index]
    {
      get { return (HighlightDataStruct)List[index]; }
      set { List[index] = value; }
    }

    /// <summary>
    /// Both fields are cleared so the out parameter is assigned on every path. With Count 2, index
    /// 1 is copied and true is returned. With Count 0, the zeroed struct and false come back.
    /// </summary>
    public bool GetLast(out HighlightDataStruct value)
    {
      // if no items in list, then no point in returning value
      value.startTime = 0;
      value.endTime = 0;
      int i = List.Count;
      if (i > 0)
      {
        value = (HighlightDataStruct)List[i-1];
        return true;
      }
      return false;
    }

    public bool RemoveLast(out HighlightDataStruct value)
    {
      // if no items in list, then no point in returning value
      value.startTime = 0;
      value.endTime = 0;
      // When the list is empty nothing is removed, and false is returned with both times left at
      // zero.
      int i = List.Count;
      if (i > 0)
      {
        List.RemoveAt(i-1);
        return GetLast(out value);
      }
      return false;
    }

    public int Add(HighlightDataStruct value)
    {
      return (List.Add(value));
    }

    public int IndexOf(HighlightDataStruct value)
    {
      return (List.IndexOf(value));
    }

    public void Insert(int index, HighlightDataStruct value)
    {
      List.Insert(index, value);
    }

    public void Remove(HighlightDataStruct value)
    {
      List.Remove(value);
    }

    public bool Contains(HighlightDataStruct value)
    {
      // If value is not of type HighlightDataStruct, this will return false.
      return (List.Contains(value));
    }

    protected override void OnInsert(int index, Object value)
    {
    }

    protected override void OnRemove(int index, Object value)
    {
    }

    protected override void OnSet(int index, Object oldValue, Object newValue)
    {
    }

    protected override void OnValidate(Object value)
    {
    }
  }
}
