/*
 * Keeps zoom rectangles, each a start and end time plus a Y range, in a typed CollectionBase list
 * used as a stack. Add pushes onto the end, GetLast peeks at the end, and RemoveLast pops it.
 * Every CollectionBase hook is left empty, so no item is validated.
 */
using System;
using System.Collections;

namespace norvetor
{

  public class GraphZoom : CollectionBase
  {
    public GraphZoomStruct this[int index]
    {
      get { return (GraphZoomStruct)List[index]; }
      set { List[index] = value; }
    }

    /// <summary>
    /// The fields are zeroed first because an out struct must be fully assigned on every path. On
    /// an empty list the caller gets a zero rectangle and false. With Count 3, index 2 is copied
    /// out and true is returned.
    /// </summary>
    public bool GetLast(out GraphZoomStruct value)
    {
      // if no items in list, then no point in returning value
      value.zoomEndTime = 0;
      value.zoomStartTime = 0;
      value.zoomMaxY = 0;
      value.zoomMinY = 0;
      int i = List.Count;
      if (i > 0)
      {
        value = (GraphZoomStruct)List[i - 1];
        return true;
      }
      return false;
    }

    public bool RemoveLast(out GraphZoomStruct value)
    {
      // if no items in list, then no point in returning value
      bool ret = false;
      value.zoomEndTime = 0;
      value.zoomStartTime = 0;
      value.zoomMaxY = 0;
      value.zoomMinY = 0;
      int i = List.Count;
      if (i > 0)
      {
        // GetLast copies the last item into value before RemoveAt drops it, so the caller receives
        // the rectangle that was popped. With one item, i is 1: index 0 is read, then removed, and
        // the list is left empty.
        ret = GetLast(out value);
        List.RemoveAt(i - 1);
      }
      return ret;
    }

    public int Add(GraphZoomStruct value)
    {
      return (List.Add(value));
    }

    public int IndexOf(GraphZoomStruct value)
    {
      return (List.IndexOf(value));
    }

    public void Insert(int index, GraphZoomStruct value)
    {
      List.Insert(index, value);
    }

    public void Remove(GraphZoomStruct value)
    {
      List.Remove(value);
    }

    public bool Contains(GraphZoomStruct value)
    {
      // If value is not of type GraphZoomStruct, this will return false.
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
