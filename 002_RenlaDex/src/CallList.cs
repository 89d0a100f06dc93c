/*
 * Holds call items for scheduling. Because the items are structs, a change is stored only when the
 * copy is written back into the list. GetNextCallItem picks an item for one port type and marks it
 * as being called. UpdateCallItem later writes the edited copy back, matching on location name and
 * telephone number. All other members are thin wrappers over the underlying list.
 */
using System;
using System.Collections;
using ConfigurationStore; 

namespace RenlaDex
{
	public class CallList : CollectionBase
	{
		public callListStruct this[int index]
		{
			get
			{
				return (callListStruct)List[index];
			}
			set 
			{ 
				List[index] = value; 
			}
		}

		/// <summary>
		/// The out struct is filled with defaults first, because every field must be assigned
		/// before returning. If the list is empty, the caller gets those defaults and false.
		/// </summary>
		public bool GetLastCallItem(out callListStruct value)
		{
			value.callOutIsBeingCalled = false;
			value.locationName = "";
			value.telNumber = "";
			value.callOutDayStartTimeSeconds = 0;
			value.callOutFrequencySeconds = timeConvert.TimeCoversions.secondsInADay;
			value.callOutNextCallTimeTicks = 0;
			value.callOutRetryCount = 0;
			value.lastCallTimeTicks = 0;
			value.portType = Configuration.portType.localTcpIpCommsPort; // irrelevant at this point
			int listLen = List.Count;
			if (listLen > 0)
			{
				value = (callListStruct) List[List.Count - 1];
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the item on this port with the smallest callOutNextCallTimeTicks among those not
		/// already being called, whether or not that time has passed yet. If times are equal, the
		/// earlier index wins because the test is a strict less-than. For example, if ticks of 500,
		/// 300 and 300 are free, index 1 is chosen.
		/// </summary>
		public bool GetNextCallItem(Configuration.portType portType, out callListStruct value)
		{
			bool returnValue = false;
			value.callOutIsBeingCalled = false;
			value.locationName = "";
			value.telNumber = "";
			value.callOutDayStartTimeSeconds = 0;
			value.callOutFrequencySeconds = timeConvert.TimeCoversions.secondsInADay;
			value.callOutNextCallTimeTicks = 0;
			value.callOutRetryCount = 0;
			value.lastCallTimeTicks = 0;
			value.portType = Configuration.portType.localTcpIpCommsPort; // irrelevant at this point
			callListStruct searchValue = new callListStruct();
			int bestIndex = -1;
			for (int i = 0; i < List.Count; i++)
			{
				searchValue = (callListStruct) List[i];

				if (searchValue.portType != portType)
				{
					continue;
				}
				// If matches phone port
				if (searchValue.callOutIsBeingCalled == false)
				{
					// Until the first match, returnValue is false, so any eligible item is taken
					// without comparing it against the default value.
					if ((returnValue == false) || (searchValue.callOutNextCallTimeTicks < value.callOutNextCallTimeTicks))
					{
						value = searchValue;
						returnValue = true;
						bestIndex = i;
					}
				}
			}
			// The flag is set on a copy and stored back at bestIndex. Without that store, the next
			// search would pick the same item again.
			if (bestIndex >= 0)
			{
				searchValue = (callListStruct) List[bestIndex];
				//
				// Indicate this item id being called.
				//
				searchValue.callOutIsBeingCalled = true;
				List[bestIndex] = searchValue;
				value = searchValue;
			}

			return returnValue;
		}

		/// <summary>
		/// Replaces only the first item whose location name and telephone number both match, so
		/// duplicate pairs beyond the first are never updated.
		/// </summary>
		public bool UpdateCallItem(callListStruct value)
		{
			bool foundCallItem = false;
			callListStruct searchValue = new callListStruct();
			for (int i = 0; foundCallItem == false && i < List.Count; i++)
			{
				searchValue = (callListStruct) List[i];
				if ((searchValue.locationName == value.locationName) && (searchValue.telNumber == value.telNumber))
				{
					List[i] = value;
					foundCallItem = true;
				}
			}	
			return foundCallItem;
		}

		public int Add(callListStruct value)
		{
			return List.Add(value);
		}


		/// <summary>
		/// Returns false and leaves item unchanged when index is at or beyond Count.
		/// </summary>
		public bool GetAt(int index, ref callListStruct item)
		{
			bool returnValue = false;
			if (index < List.Count)
			{
				item = (callListStruct) List[index];
				returnValue = true;
			}
			return returnValue;
		}

		/// <summary>
		/// Boxed structs compare by their field values, so IndexOf, Remove and Contains match only
		/// when every field is equal, including the being-called flag and the times.
		/// </summary>
		public int IndexOf(callListStruct value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, callListStruct value)
		{
			List.Insert(index, value);
		}

		public void Remove(callListStruct value)
		{
			List.Remove(value);
		}

		public bool Contains(callListStruct value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// These empty overrides add no checks, so any object passes insert, set and validate.
		/// </summary>
		protected override void OnInsert(int index, Object newEntry)
		{
		}

		protected override void OnRemove(int index, Object oldEntry)
		{
		}

		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
		}

		protected override void OnValidate(Object newEntry)
		{
		}

	}
}
