/*
 * Keeps GraphTextStruct items in a typed list built on CollectionBase. The indexer and the Add,
 * IndexOf, Insert, Remove and Contains wrappers cast to and from the inner object list, and OnSet
 * is the only hook that checks anything.
 */
using System;
using System.Collections;

namespace norvetor
{
  public class GraphText : CollectionBase
  {
    public GraphTextStruct this[int index]
    {
      get { return (GraphTextStruct)List[index]; }
      set { List[index] = value; }
    }
    
    public int Add(GraphTextStruct value)
    {
      return (List.Add(value));
    }

    public int IndexOf(GraphTextStruct value)
    {
      return (List.IndexOf(value));
    }

    public void Insert(int index, GraphTextStruct value)
    {
      List.Insert(index, value);
    }

    public void Remove(GraphTextStruct value)
    {
      List.Remove(value);
    }

    public bool Contains(GraphTextStruct value)
    {
      // If value is not of type GraphTextStruct, this will return false.
      return (List.Contains(value));
    }

    protected override void OnInsert(int index, Object value)
    {
    }

    protected override void OnRemove(int index, Object value)
    {
    }

    /// <summary>
    /// Runs when the indexer's setter replaces an item. It accepts only the exact type
    /// GraphTextStruct, so the replacement is refused with an ArgumentException before it is
    /// stored. Add and Insert go through the empty OnInsert and get no such check.
    /// </summary>
    protected override void OnSet(int index, Object oldValue, Object newValue)
    {
      if (newValue.GetType() != typeof(GraphTextStruct))
      {
        throw new ArgumentException("newValue must be of type GraphTextStruct.", "newValue");
      }
    }

    protected override void OnValidate(Object value)
    {
    }
  }
}
